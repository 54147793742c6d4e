// Stand-in for the game: its time scale and its console, both written to standard output so
// that a user sees what a script does to them.
using System.Globalization;

namespace GTA
{
    /// <summary>
    /// The game's state that scripts read and set
    /// </summary>
    public static class Game
    {
        private static float timeScale = 1F;

        /// <summary>
        /// Speed of the game's time, 1 being normal
        /// </summary>
        public static float TimeScale
        {
            get
            {
                return timeScale;
            }
            set
            {
                timeScale = value;
                System.Console.WriteLine("TimeScale " + value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The game's console
        /// </summary>
        public static class Console
        {
            public static void Print(string text)
            {
                System.Console.WriteLine(text);
            }

            /// <summary>
            /// Hides the console; this host's console is its standard output, which stays.
            /// </summary>
            public static void Close()
            {
            }
        }
    }
}
