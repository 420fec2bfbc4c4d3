// Stand-in for the phone's platform project: starts Xamarin.Forms on a main loop, runs the game,
// prints its screen as text and takes taps from standard input ("tap N").
namespace WarriorSmasher.Host
{
    using System;
    using System.Threading;
    using Xamarin.Forms;

    public static class Program
    {
        /// <summary>
        /// Sets Xamarin.Forms' platform services on a new main loop, which runs on a thread of its
        /// own.
        /// </summary>
        public static MainLoop StartPlatform()
        {
            var loop = new MainLoop();
            Device.PlatformServices = new PlatformServices(loop);
            new Thread(loop.Run) { IsBackground = true, Name = "main loop" }.Start();
            return loop;
        }

        /// <summary>
        /// Loads the game as a platform does. Runs on the main loop.
        /// </summary>
        public static App StartApp()
        {
            var app = new App();
            app.SendStart();
            return app;
        }

        public static void Main()
        {
            var loop = StartPlatform();
            var screen = new Screen();
            loop.Post(() =>
            {
                StartApp();
                loop.StartTimer(TimeSpan.FromMilliseconds(100), () =>
                {
                    screen.PrintIfChanged();
                    return true;
                });
            });

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out int number))
                    loop.Post(() => screen.Tap(number));
                else if (words.Length > 0)
                    Console.WriteLine("say: tap N");
            }
        }
    }
}
