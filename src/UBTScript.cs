using System;
using GTA;
using GTA.Native;
using System.Windows.Forms;
using System.Reflection;
using System.Media;

namespace UBT
{
    public class UBTScript : Script
    {
        /// <summary>
        /// Internal object used to play the bullet time functions
        /// </summary>
        private Distribution timeFunc;

        /// <summary>
        /// Enum that stores the sounds that this script uses
        /// </summary>
        private enum SoundFile
        {
            EnterBT,
            ExitBT
        }

        /// <summary>
        /// Sound that is played when entering bullet time mode
        /// </summary>
        private readonly SoundPlayer btEnterSound;
        
        /// <summary>
        /// Sound that is played when exiting bullet time mode
        /// </summary>
        private readonly SoundPlayer btExitSound;

        /// <summary>
        /// Used to retreive the game's save settings
        /// </summary>
        public SettingsFile GameSettings
        {
            get
            {
                return Settings;
            }
        }

        /// <summary>
        /// Object that holds the user's preferences
        /// </summary>
        private UBTUserPreferences prefs;

        /// <summary>
        /// Script constructor
        /// </summary>
        public UBTScript ()
        {
            // Tick interval of the script in milliseconds. Key presses arrive through KeyDown, and
            // the time ramps run on their own timer.
            this.Interval = 250;
            // Defaults are created first so LoadConfig has something to fall back on if loading
            // throws.
            prefs = new UBTUserPreferences();
			LoadConfig();
            KeyDown += UBTScript_KeyDown;
            // Load() reads both sounds up front, so the first Play does not wait on loading.
            btEnterSound = new SoundPlayer(UBT.Properties.Resources.enter);
            btExitSound = new SoundPlayer(UBT.Properties.Resources.exit);
			btEnterSound.Load();
			btExitSound.Load ();
            // Runs after LoadConfig so the distribution is built from the loaded duration and
            // function.
            InitBT();
            BindConsoleCommand(CommonSettings.ConsoleConfigCommand, ShowConfigWindow, "- Configures " + CommonSettings.AssemblyTitle + " preferences");
            Game.Console.Print(string.Format("{0} version {1} loaded, type \"{2}\" into console to launch config window", CommonSettings.AssemblyTitle, CommonSettings.AssemblyVersion, CommonSettings.ConsoleConfigCommand));
        }

        void ShowConfigWindow(ParameterCollection parameters)
        {
            using (var win = new ConfigWindow{UserPreferences = this.prefs})
            {
                // Preferences are replaced, rebuilt and saved only when the dialog returns OK.
                // Cancel leaves everything as it was.
                if(win.ShowDialog() == DialogResult.OK)
                {
                    this.prefs = win.UserPreferences;
                    // Rebuilds the distribution before saving so the new duration takes effect at
                    // once.
                    InitBT();
                    SaveConfig();
                    Game.Console.Close();
                }
            }
        }
        
        private void SaveConfig()
        {
            prefs.SaveToGameSettings(this);
        }
        
        private void LoadConfig()
        {
            try
            {
                prefs = UBTUserPreferences.LoadFromGameSettings(this);
            }
            catch(Exception ex)
            {
                // A failed load leaves prefs holding the defaults created in the constructor.
                Game.Console.Print(CommonSettings.AssemblyTitle + ": Error loading settings: " + ex.Message);
            }
        }
        
        private void InitBT()
        {
            // Closing clears the old object's Tick subscribers, so it can no longer write
            // Game.TimeScale once replaced.
            if(timeFunc != null)
                timeFunc.Close();
            // X1 is 0.05 (slowed time) and X2 is 1 (normal speed). RunToX1 engages bullet time and
            // RunToX2 restores it.
            timeFunc = prefs.DistributionFunction
            	.GetDistribution(CommonSettings.BTlow, CommonSettings.BThi, prefs.BTFunctionDuration);
            timeFunc.Tick += (timeValue) => { Game.TimeScale = timeValue; };
            // false starts at the X2 end, which is normal speed.
            timeFunc.Setup(false);
        }

        /// <summary>
        /// Enters bullet time mode
        /// </summary>
        private void EngageBT()
        {
            timeFunc.RunToX1();
            PlaySound(SoundFile.EnterBT);
        }

        /// <summary>
        /// Exits bullet time mode
        /// </summary>
        private void DisengageBT()
        {
            timeFunc.RunToX2();
            PlaySound(SoundFile.ExitBT);
        }

        /// <summary>
        /// Plays the given bullet time sound
        /// </summary>
        /// <param name="mode">Sound to play</param>
        private void PlaySound(SoundFile mode)
        {
            if (!this.prefs.EnableSound)
                return;

            switch(mode)
            {
                case SoundFile.EnterBT:
                    btEnterSound.Play();
                    break;
                case SoundFile.ExitBT:
                    btExitSound.Play();
                    break;
                default:
                    // Reached only for a value outside the two defined sounds.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Key down event
        /// Perform bullet time when user activates key
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Key event</param>
        private void UBTScript_KeyDown(object sender, GTA.KeyEventArgs e)
        {
            // The engage key is tested first, so if both keys are the same, only EngageBT runs.
            if (e.Key == prefs.EngageKey.Key)
            {
            	EngageBT();
            }
            else if(e.Key == prefs.DisengageKey.Key)
            {
            	DisengageBT();
            }
        }
    }
}
