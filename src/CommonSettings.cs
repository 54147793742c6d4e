/*
 * Gathers constants and read-only data shared across the script: a console command name, two value
 * ranges, the tick interval, assembly metadata read through reflection, and lists of the keys and
 * distribution functions a user can choose from. The static constructor fills every public
 * property from the private reflection getters the first time the class is used, so later reads do
 * not repeat the reflection. UBTUserPreferences looks up saved names in the two lists to restore
 * its choices.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using GTA;
using GTA.Native;

namespace UBT
{
    public static class CommonSettings
    {
        #region Constants
        public const string ConsoleConfigCommand = "ubt";

        public const float BTlow = 0.05f;

        public const float BThi = 1.0f;

        public const float DistrFuncLow = 0f;

        public const float DistrFuncHi = 2f;

        /// <summary>
        /// Tick length in milliseconds: the distribution functions divide a duration by it to get a
        /// step count, for example 600 / 50 = 12 steps.
        /// </summary>
        public const int DefaultTickInterval = 50;
        #endregion

        #region Version properties
        public static string AssemblyTitle { get; private set; }

        public static string AssemblyVersion { get; private set; }

        public static string AssemblyDescription { get; private set; }

        public static string AssemblyProduct { get; private set; }

        public static string AssemblyCopyright { get; private set; }

        public static string AssemblyCompany { get; private set; }

        /// <summary>
        /// Holds one UserKey for each value of the Keys enum. Loading compares saved key names
        /// against UserKey.Name in this array.
        /// </summary>
        public static UserKey[] AvailableUserKeys { get; private set; }

        /// <summary>
        /// Lists Instant, Linear, then Exponential, in that order. Each entry's ToString text is
        /// what gets written to settings and matched on load.
        /// </summary>
        public static DistributionFunction[] AvailableDistroFunctions { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Runs once, before any member of the class is first used. The getters below are only read
        /// here.
        /// </summary>
        static CommonSettings()
        {
            AssemblyTitle = assemblyTitle;
            AssemblyVersion = assemblyVersion;
            AssemblyDescription = assemblyDescription;
            AssemblyProduct = assemblyProduct;
            AssemblyCopyright = assemblyCopyright;
            AssemblyCompany = assemblyCompany;

            // Enum.GetValues returns an untyped Array, so Cast is needed before each value can be
            // wrapped in a UserKey.
            AvailableUserKeys = Enum.GetValues(typeof(Keys))
                .Cast<Keys>().Select(en => new UserKey(en)).ToArray();

            AvailableDistroFunctions = new DistributionFunction[]
            {
                new InstantDistributionFunction(),
                new LinearDistributionFunction(),
                new ExponentialDistributionFunction(),
            };
        }
        #endregion

        #region Privates
        /// <summary>
        /// Uses the title attribute only when it exists and is non-empty. Otherwise it falls back
        /// to the assembly file name.
        /// </summary>
        private static string assemblyTitle
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }
                // CodeBase is a URI string. GetFileNameWithoutExtension keeps only its last
                // segment, so ".../Name.dll" becomes "Name".
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        private static string assemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        private static string assemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        private static string assemblyProduct
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        private static string assemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        private static string assemblyCompany
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion
    }
}
