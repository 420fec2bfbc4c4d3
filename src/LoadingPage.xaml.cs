/*
 * Shows a walking animation for a randomly chosen outfit above an image renderer, and Loading
 * feeds that renderer each embedded resource name in turn, paced on a background thread.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using WarriorSmasher.Controls;
using WarriorSmasher.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WarriorSmasher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentPage
    {
        bool start;
        Random rand = new Random();
        ImageRenderer renderer = new ImageRenderer();
        public LoadingPage()
        {
            InitializeComponent();
            // Sorting by a fresh random key for each outfit shuffles the list, so the first one is
            // a random pick.
            grid.Children.Add(new AnimatedImage<WariorAnimationStatesEnum>(StaticContainer.Outfits.OrderBy(o => rand.Next(0, 100)).FirstOrDefault().Animations, WariorAnimationStatesEnum.Walk), 0, 1);
            grid.Children.Add(renderer, 0, 0);
            renderer.TranslationX = -500;
        }

        public Task Loading()
        {
            return Task.Run(() =>
            {
                var files = Assembly.GetExecutingAssembly().GetManifestResourceNames();
                foreach (var file in files)
                {
                    // Strips the assembly prefix, so "WarriorSmasher.Media.a.png" becomes "a.png".
                    string path = file.Replace("WarriorSmasher.Media.", "");
                    // Pauses 100 ms per resource, so the whole pass takes roughly that times the
                    // resource count.
                    System.Threading.Thread.Sleep(100);
                    // The renderer is a view, so it is updated on the main thread; path is
                    // declared inside the loop, so each callback gets its own name.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        renderer.EmbeddedImage= path;
                    });
                }
            });
        }
    }
}
