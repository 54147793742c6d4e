using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using GTA.Native;
using Xunit;

// The tests share Game.TimeScale, the console and the settings file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UBT.Tests
{
    /// <summary>
    /// The script's jobs, run as the host runs them
    /// </summary>
    public class ScriptTests : IDisposable
    {
        /// <summary>
        /// This is the same path the Script constructor opens, the assembly location with an .ini
        /// extension, so files written here are what the script reads.
        /// </summary>
        private static readonly string settingsPath = Path.ChangeExtension(typeof(UBTScript).Assembly.Location, ".ini");

        private readonly TextWriter oldOut = Console.Out;

        private readonly StringWriter output = new StringWriter();

        public ScriptTests()
        {
            // With no sound card, each sound holds a pool thread while it plays under Mono, which
            // would hold back the ramp's timer.
            System.Threading.ThreadPool.SetMinThreads(8, 8);
            // Synchronized, because ramp steps may print from a timer thread while the test reads
            // or clears the writer.
            Console.SetOut(TextWriter.Synchronized(output));
            File.Delete(settingsPath);
        }

        public void Dispose()
        {
            Console.SetOut(oldOut);
            File.Delete(settingsPath);
        }

        /// <summary>
        /// Writes the settings file and loads the script from it, as the host does at start
        /// </summary>
        private static List<Script> Start(params string[] settings)
        {
            // With no arguments this writes an empty file, so the script falls back to its
            // defaults.
            File.WriteAllLines(settingsPath, settings);
            return Program.Load(typeof(UBTScript).Assembly.Location);
        }

        /// <summary>
        /// Presses the key and returns the time scales set until the given one is reached
        /// </summary>
        private float[] Ramp(List<Script> scripts, string key, float target)
        {
            // Clearing first means only the lines printed for this key press get parsed.
            output.GetStringBuilder().Clear();
            Program.Execute(scripts, key);
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (Math.Abs(Game.TimeScale - target) > 0.0001F && DateTime.Now < limit)
                System.Threading.Thread.Sleep(10);
            Assert.Equal(target, Game.TimeScale, 4);
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Where(l => l.StartsWith("TimeScale "))
                .Select(l => float.Parse(l.Substring(10), CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void LoadsSettingsAndPrintsLoadedLine()
        {
            // With Instant each key sets the scale at once, so the asserts follow Execute without
            // waiting.
            var scripts = Start("FunctionType=Instant");

            Assert.Contains(CommonSettings.AssemblyTitle + " version " + CommonSettings.AssemblyVersion + " loaded", output.ToString());
            Program.Execute(scripts, "F1");
            Assert.Equal(0.05F, Game.TimeScale);
            Program.Execute(scripts, "F3");
            Assert.Equal(1F, Game.TimeScale);
        }

        [Fact]
        public void EngageRampsDownAndDisengageBack()
        {
            var scripts = Start();

            float[] down = Ramp(scripts, "F1", 0.05F);
            Assert.True(down.Length > 2);
            // A first value strictly between 1 and 0.05 shows the ramp moves in steps rather than
            // jumping.
            Assert.True(down[0] < 1F && down[0] > 0.05F);
            float[] up = Ramp(scripts, "F3", 1F);
            Assert.True(up.Length > 2);
        }

        [Fact]
        public void UnknownNamesInSettingsKeepDefaults()
        {
            // Cubic and NoSuchKey match no listed name, so Exponential and F1 stay.
            var script = (UBTScript)Start("FunctionType=Cubic", "EngageBTKey=NoSuchKey")[0];

            var prefs = UBTUserPreferences.LoadFromGameSettings(script);
            Assert.IsType<ExponentialDistributionFunction>(prefs.DistributionFunction);
            Assert.Equal(Keys.F1, prefs.EngageKey.Key);
        }

        [Fact]
        public void WindowHandsBackItsControlsAndLeavesPreferencesAlone()
        {
            // DisengageKey keeps the preferences' default, which the window hands back as F3.
            var prefs = new UBTUserPreferences { EnableSound = false, BTFunctionDuration = 1000, DistributionFunction = new LinearDistributionFunction(), EngageKey = new UserKey(Keys.F5) };
            using (var win = new ConfigWindow { UserPreferences = prefs })
            {
                // Single works because the window has exactly one NumericUpDown, the duration.
                win.Controls.OfType<NumericUpDown>().Single().Value = 2000;
                var result = win.UserPreferences;

                Assert.Equal(2000, result.BTFunctionDuration);
                Assert.False(result.EnableSound);
                Assert.Equal("Linear", result.DistributionFunction.ToString());
                Assert.Equal(Keys.F5, result.EngageKey.Key);
                Assert.Equal(Keys.F3, result.DisengageKey.Key);
                // The object passed in still holds 1000, because the getter built a new one.
                Assert.Equal(1000, prefs.BTFunctionDuration);
            }
        }

        /// <summary>
        /// Runs the ubt command, and once its window shows, fills it and closes it with the button
        /// </summary>
        private static void Configure(List<Script> scripts, UBTUserPreferences chosen, bool ok)
        {
            // idle is declared first so the lambda can refer to itself to unsubscribe.
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                var win = Application.OpenForms.OfType<ConfigWindow>().FirstOrDefault();
                // Idle can fire before the window shows, so the handler waits for a visible
                // ConfigWindow.
                if (win == null || !win.Visible)
                    return;
                // Unsubscribing before clicking stops later idle events from filling another
                // window.
                Application.Idle -= idle;
                win.UserPreferences = chosen;
                (ok ? win.AcceptButton : win.CancelButton).PerformClick();
            };
            Application.Idle += idle;
            Program.Execute(scripts, "ubt");
        }

        [Fact]
        public void SavedPreferencesLoadInTheNextScript()
        {
            var chosen = new UBTUserPreferences { EnableSound = false, BTFunctionDuration = 1000, DistributionFunction = new LinearDistributionFunction(), EngageKey = new UserKey(Keys.F5), DisengageKey = new UserKey(Keys.F6) };
            Configure(Start(), chosen, true);
            string saved = File.ReadAllText(settingsPath);
            var scripts = Program.Load(typeof(UBTScript).Assembly.Location);
            // Cancelling with default preferences must leave the file byte for byte as saved.
            Configure(scripts, new UBTUserPreferences(), false);

            Assert.Equal(saved, File.ReadAllText(settingsPath));
            float[] down = Ramp(scripts, "F5", 0.05F);
            // A 1000 ms linear ramp gives 19 scales, 0.05 apart, from 0.95 down to 0.05, because
            // 0.95 / 0.05 = 19. F5 works only if the saved engage key loaded.
            Assert.Equal(19, down.Length);
            Assert.Equal(0.05F, down[0] - down[1], 3);
            Ramp(scripts, "F6", 1F);
        }
    }
}
