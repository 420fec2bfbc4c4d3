using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using WarriorSmasher.Host;
using WarriorSmasher.SmallActions;
using Xamarin.Forms;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WarriorSmasher.Tests
{
    /// <summary>
    /// Drives the game as the host runs it: one platform and main loop for the whole run, the
    /// host's screen and taps, and its standard output kept for the tests to read.
    /// </summary>
    public static class Game
    {
        static readonly Output output = new Output();
        static readonly Host.Screen screen = new Host.Screen();

        static Game()
        {
            Console.SetOut(output);
            PropertiesFile.FilePath = Path.Combine(Path.GetTempPath(), "warriorsmasher-tests-" + Guid.NewGuid().ToString("N"), "properties.json");
            Program.StartPlatform();
        }

        /// <summary>
        /// Runs the function on the main loop and waits for its result.
        /// </summary>
        public static T OnLoop<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    done.SetResult(func());
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void OnLoop(Action action) => OnLoop(() => { action(); return 0; });

        /// <summary>
        /// Polls the condition on the main loop until it holds, for at most a minute.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (!OnLoop(condition))
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        public static string Screen() => OnLoop(() => screen.Show(new List<View>()));

        /// <summary>
        /// Waits until the screen has a line that matches the pattern.
        /// </summary>
        static void WaitForScreen(string pattern, string what) =>
            WaitFor(() => Regex.IsMatch(screen.Show(new List<View>()), pattern, RegexOptions.Multiline), what);

        /// <summary>
        /// Closes every pop-up now shown. Runs on the main loop.
        /// </summary>
        public static void CloseAllPopups()
        {
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        public static int Mark() => output.Text.Length;

        /// <summary>
        /// What the game and its stand-ins have printed since the mark.
        /// </summary>
        public static string Said(int mark) => output.Text.Substring(mark);

        /// <summary>
        /// Stores the saved data (none played yet by default), then launches the game.
        /// </summary>
        public static App Start(ModelToSave stored = null, bool waitForRoad = true)
        {
            new PropertiesFile().SerializePropertiesAsync(new Dictionary<string, object> { { "json", JsonConvert.SerializeObject(stored ?? new ModelToSave()) } }).Wait();
            return Launch(waitForRoad);
        }

        /// <summary>
        /// Launches the game as a new process would: no pop-ups, the saved data as stored and no
        /// rating asked yet. Waits for the road page with its Play pop-up unless told not to.
        /// </summary>
        public static App Launch(bool waitForRoad = true)
        {
            var app = OnLoop(() =>
            {
                CloseAllPopups();
                Settings.SavedData = new ModelToSave();
                RateApp.RateQuestionShowed = false;
                return Program.StartApp();
            });
            if (waitForRoad)
                WaitForScreen(@"^\[\d+\] Play$", "the Play pop-up");
            return app;
        }

        /// <summary>
        /// Taps the first element of the screen whose entry matches the pattern, through the
        /// host's tap routine, and returns it.
        /// </summary>
        public static View Tap(string pattern)
        {
            View tapped = null;
            WaitFor(() =>
            {
                var tappables = new List<View>();
                var match = Regex.Match(screen.Show(tappables), @"^\[(\d+)\] " + pattern + "$", RegexOptions.Multiline);
                if (!match.Success)
                    return false;
                int number = int.Parse(match.Groups[1].Value);
                tapped = tappables[number - 1];
                screen.PrintIfChanged();
                screen.Tap(number);
                return true;
            }, "something to tap: " + pattern);
            return tapped;
        }

        public static Page TopPopup() => OnLoop(() => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault());

        /// <summary>
        /// Waits for the round to end, with the end pop-up or the rating prompt on top.
        /// </summary>
        public static void EndRound() =>
            WaitForScreen(@"^--- PopupPage ---\n(.*\n)*\[\d+\] (Again|Rate now!)$", "the round to end");

        /// <summary>
        /// The saved data as the properties file holds it.
        /// </summary>
        public static ModelToSave Saved() =>
            JsonConvert.DeserializeObject<ModelToSave>((string)new PropertiesFile().DeserializePropertiesAsync().Result["json"]);

        class Output : TextWriter
        {
            readonly StringBuilder text = new StringBuilder();

            public override Encoding Encoding => Encoding.UTF8;

            public string Text { get { lock (text) return text.ToString(); } }

            public override void Write(char value) { lock (text) text.Append(value); }

            public override void Write(string value) { lock (text) text.Append(value); }
        }
    }
}
