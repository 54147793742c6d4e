// Stand-in for the game and the host that runs its scripts: loads the script assembly named on
// the command line, creates each Script class in it, then reads lines from standard input. A line
// that starts with a bound console command runs it, a line that names a Keys member presses that
// key, and the end of input ends the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GTA.Native
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            List<Script> scripts = Load(args[0]);
            string line;
            while ((line = System.Console.ReadLine()) != null)
                Execute(scripts, line.Trim());
        }

        /// <summary>
        /// Creates each Script class of the given assembly
        /// </summary>
        internal static List<Script> Load(string assemblyPath)
        {
            return Assembly.LoadFrom(assemblyPath).GetTypes()
                .Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract)
                .Select(t => (Script)Activator.CreateInstance(t)).ToList();
        }

        /// <summary>
        /// Runs one line typed by the user
        /// </summary>
        internal static void Execute(List<Script> scripts, string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var parameters = new ParameterCollection(words.Skip(1).ToList());
            bool known = false;
            foreach (Script script in scripts)
            {
                ConsoleCommandDelegate command;
                if (words.Length > 0 && script.Commands.TryGetValue(words[0], out command))
                {
                    command(parameters);
                    known = true;
                }
                else if (Enum.IsDefined(typeof(Keys), line))
                {
                    script.RaiseKeyDown((Keys)Enum.Parse(typeof(Keys), line));
                    known = true;
                }
            }
            if (!known)
                System.Console.WriteLine("Unknown command or key: " + line);
        }
    }
}
