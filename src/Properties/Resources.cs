using System.IO;

namespace UBT.Properties
{
    /// <summary>
    /// Hands out the sounds embedded from the Resources folder
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Sound played when entering bullet time mode
        /// </summary>
        internal static Stream enter
        {
            get
            {
                return Open("enter.wav");
            }
        }

        /// <summary>
        /// Sound played when exiting bullet time mode
        /// </summary>
        internal static Stream exit
        {
            get
            {
                return Open("exit.wav");
            }
        }

        private static Stream Open(string fileName)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream("UBT.Resources." + fileName);
        }
    }
}
