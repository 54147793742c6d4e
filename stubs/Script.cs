// Stand-in for the script hook's Script base class and the types its members take. The real
// host can't be had here; this holds only what src/ calls, and what Program needs to drive it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;

namespace GTA
{
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public delegate void ConsoleCommandDelegate(ParameterCollection parameters);

    /// <summary>
    /// Arguments of a key event
    /// </summary>
    public class KeyEventArgs : System.EventArgs
    {
        public KeyEventArgs(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }

    /// <summary>
    /// The words typed after a console command
    /// </summary>
    public class ParameterCollection : ReadOnlyCollection<string>
    {
        public ParameterCollection(IList<string> words) : base(words)
        {
        }
    }

    /// <summary>
    /// Base class of every script the host creates
    /// </summary>
    public class Script
    {
        /// <summary>
        /// Console commands bound by this script
        /// </summary>
        internal readonly Dictionary<string, ConsoleCommandDelegate> Commands = new Dictionary<string, ConsoleCommandDelegate>();

        /// <summary>
        /// Opens the settings file beside the script's assembly, named after it
        /// </summary>
        public Script()
        {
            Settings = new SettingsFile(Path.ChangeExtension(GetType().Assembly.Location, ".ini"));
        }

        public int Interval { get; set; }

        public SettingsFile Settings { get; private set; }

        public event KeyEventHandler KeyDown;

        public void BindConsoleCommand(string command, ConsoleCommandDelegate method, string helpText)
        {
            Commands[command] = method;
        }

        /// <summary>
        /// Raises KeyDown, as the game does when a key is pressed
        /// </summary>
        internal void RaiseKeyDown(Keys key)
        {
            if (KeyDown != null)
                KeyDown(this, new KeyEventArgs(key));
        }
    }
}
