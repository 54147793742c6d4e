/*
 * Holds the user's options for the script with built-in defaults, and moves them to and from the
 * owner's game settings. Saving writes the sound flag and duration directly, and writes the
 * function and both keys as their ToString text. Loading starts from a fresh default object and
 * replaces a value only when a stored value or a matching name is found. Function names are
 * matched against CommonSettings.AvailableDistroFunctions, and key names against UserKey.Name in
 * CommonSettings.AvailableUserKeys.
 */
using System.Windows.Forms;
using GTA;
using GTA.Native;

namespace UBT
{
    public class UBTUserPreferences
    {
        #region Setting keys
        private const string soundEnableKey = "EnableSound";

        private const string functionDurationKey = "FunctionDuration";

        private const string functionTypeKey = "FunctionType";

        private const string engageKey = "EngageBTKey";

        /// <summary>
        /// These strings name the entries in the settings store. Renaming one leaves previously
        /// saved values unread, so the defaults apply.
        /// </summary>
        private const string disengageKey = "DisengageBTBTKey";
        #endregion

        #region Constructors
        /// <summary>
        /// These defaults also serve as fallbacks when loading. A duration of 600 ms gives 12 steps
        /// at the 50 ms tick.
        /// </summary>
        public UBTUserPreferences()
        {
            EnableSound = true;
            BTFunctionDuration = 600;
            EngageKey = new UserKey(Keys.F1);
            DisengageKey = new UserKey(Keys.F3);
            DistributionFunction = new ExponentialDistributionFunction();
        }
        #endregion

        #region Properties
        public bool EnableSound { get; set; }

        public int BTFunctionDuration { get; set; }

        public UserKey EngageKey;

        public UserKey DisengageKey;

        public DistributionFunction DistributionFunction { get; set; }
        #endregion

        #region Methods
        public void SaveToGameSettings(UBTScript owner)
        {
            // Clearing first means only these five entries remain when Save runs.
            owner.GameSettings.Clear();
            owner.GameSettings.SetValue(soundEnableKey, EnableSound);
            owner.GameSettings.SetValue(functionDurationKey, BTFunctionDuration);
            // This stores "Instant", "Linear" or "Exponential", the text the loader compares
            // against each available function.
            owner.GameSettings.SetValue(functionTypeKey, DistributionFunction.ToString());
            // The loader compares this text with UserKey.Name when restoring the key.
            owner.GameSettings.SetValue(engageKey, EngageKey.ToString());
            owner.GameSettings.SetValue(disengageKey, DisengageKey.ToString());
            owner.GameSettings.Save();
        }
        #endregion

        #region Static loader methods
        public static UBTUserPreferences LoadFromGameSettings(UBTScript owner)
        {
            UBTUserPreferences prefs = new UBTUserPreferences();
            prefs.EnableSound = owner.GameSettings.GetValueBool(soundEnableKey, prefs.EnableSound);
            prefs.BTFunctionDuration = owner.GameSettings.GetValueInteger(functionDurationKey, prefs.BTFunctionDuration);

            // No default is passed here. If the text matches no function, the Exponential default
            // from the constructor stays. A match assigns the shared instance from the list.
            string distroFuncDesc = owner.GameSettings.GetValueString(functionTypeKey);

            foreach (var distroFunc in CommonSettings.AvailableDistroFunctions)
            {
                if (distroFuncDesc == distroFunc.ToString())
                {
                    prefs.DistributionFunction = distroFunc;
                    break;
                }
            }

            var engageKeyName = owner.GameSettings.GetValueString(engageKey);
            var disengageKeyName = owner.GameSettings.GetValueString(disengageKey);

            // There is no break, so every key is checked. Because of the else-if, if both saved
            // names are equal, only EngageKey changes and DisengageKey keeps F3.
            foreach (UserKey uk in CommonSettings.AvailableUserKeys)
            {
                if (engageKeyName == uk.Name)
                {
                    prefs.EngageKey = uk;
                }
                else if (disengageKeyName == uk.Name)
                {
                    prefs.DisengageKey = uk;
                }
            }

            return prefs;
        }
        #endregion
    }
}
