/*
 * A tap-to-smash game screen in which warriors appear in a random one of four grid columns and
 * slide downwards; tapping one scores a point and removes it, and a warrior that finishes its
 * slide ends the game. AddWarrior schedules itself: each call queues the next one after a delay
 * and starts a fall whose length both shrink as Scores grows. The isEndGame flag is shared between
 * the main thread and these background tasks. It stops the spawn chain and taps once the game
 * ends, and Restart clears it. Ending the game may save a new best score, then shows a popup with
 * Again and Share after an ad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WarriorSmasher.Controls;
using WarriorSmasher.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WarriorSmasher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadPage : ContentPage
    {
        /// <summary>
        /// Drives difficulty: both the spawn delay and the fall duration shrink as this grows.
        /// </summary>
        public int Scores { get; set; }
        /// <summary>
        /// Set by the first warrior to complete its fall; read by the spawn chain and the tap
        /// handler.
        /// </summary>
        public bool isEndGame;
        private Random rand = new Random();
        /// <summary>
        /// Pairs each live warrior with its column; entries leave on tap or restart.
        /// </summary>
        private List<KeyValuePair<int, AnimatedImage<Models.WariorAnimationStatesEnum>>> Characters = new List<KeyValuePair<int, AnimatedImage<Models.WariorAnimationStatesEnum>>>();
        /// <summary>
        /// A fixed pool of five renderers reused for blood effects.
        /// </summary>
        private List<ImageRenderer> rendererForBlood = new List<ImageRenderer> { new ImageRenderer(), new ImageRenderer(), new ImageRenderer(), new ImageRenderer(), new ImageRenderer() };
        /// <summary>
        /// Remembered so the next blood effect picks a different renderer.
        /// </summary>
        private ImageRenderer lastrenderer;
        /// <summary>
        /// Counts game ends on this page, reported with the end event.
        /// </summary>
        private int times;

        public RoadPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The start popup's only button calls Restart, which begins the spawn chain.
            PopupPage.Show(new List<PopupButtonModel>
            {
                (new PopupButtonModel(1, "Play", "\uf04b", "#71E84D", () => Restart()))
            }).HideBox();

            Settings.eventTracker.SendEvent("StartPage");
        }

        public void AddWarrior()
        {
            // Ordering by random keys from 0 to 19 and taking the first picks an outfit at random.
            AnimatedImage<Models.WariorAnimationStatesEnum> animation = new AnimatedImage<Models.WariorAnimationStatesEnum>(StaticContainer.Outfits.OrderBy(o => rand.Next(0, 20)).FirstOrDefault().Animations, Models.WariorAnimationStatesEnum.Walk)
            {
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Starts above the row so the warrior slides into view.
            animation.TranslationY = -100;
            int column = rand.Next(0, 4);
            lock (grid.Children)
            {
                grid.Children.Add(animation, column, 0);
            }

            Characters.Add(new KeyValuePair<int, AnimatedImage<Models.WariorAnimationStatesEnum>>(column, animation));
            // Mirrors about half the warriors so they face either way.
            animation.RotationY = rand.Next(0, 100) > 50 ? 180 : 0;
            animation.OnClickEvent += onClickCharacter;

            Task.Run(() =>
            {
                if (isEndGame)
                    return;

                // Spawn delay is max(0, 600 - Scores*5) ms, e.g. 400 ms at 40 points and none from
                // 120 on. isEndGame is checked before and after the sleep so the chain stops once
                // the game ends.
                Thread.Sleep(Math.Max(0, 600 - (Scores * 5)));
                if (isEndGame)
                    return;

                Device.BeginInvokeOnMainThread(() => AddWarrior());
            });

            Task.Run(async () =>
            {
                // Fall time is max(0, 1500 - Scores*10) ms, e.g. 1000 ms at 50 points.
                await animation.TranslateTo(0, 550, (uint)Math.Max(0, 1500 - (Scores * 10)));
                lock (grid.Children)
                {
                    // Tapped or restarted warriors are already gone from the grid, so only one
                    // still present at the end of its fall counts as reaching the bottom.
                    if (grid.Children.Any(a => a == animation))
                    {
                        animation.SetState(Models.WariorAnimationStatesEnum.Attack);

                        // Only the first warrior to land ends the game; later ones just switch to
                        // the attack state.
                        if (!isEndGame)
                        {
                            isEndGame = true;
                            AnimationHelper.Shake(mainGrid, 30);

                            if (Settings.SavedData.BestScores < Scores)
                            {
                                Settings.SavedData.BestScores = Scores;
                                SmallActions.DataManager.Save();
                            }

                            ShowEndGamePopUp(700);
                        }
                    }
                }
            });
        }

        public void Restart()
        {
            Scores = 0;
            scoreLabel.Text = Scores.ToString();
            RestartWithScores();
        }

        /// <summary>
        /// Unlike Restart, this leaves Scores as it is. It clears isEndGame and all warriors, then
        /// starts a new spawn chain.
        /// </summary>
        public void RestartWithScores()
        {
            isEndGame = false;

            lock (grid.Children)
            {
                foreach (View child in grid.Children)
                {
                    if (child is AnimatedImage<Models.WariorAnimationStatesEnum> warrior)
                    {
                        warrior.Stop();
                        warrior.IsVisible = false;
                    }
                }
            }
            lock (grid.Children)
            {
                // Children are removed one at a time rather than while enumerating them above.
                while (grid.Children.Any(a => a is AnimatedImage<Models.WariorAnimationStatesEnum>))
                {
                    grid.Children.Remove(grid.Children.FirstOrDefault(f => f is AnimatedImage<Models.WariorAnimationStatesEnum>));
                }
            }
            while (Characters.Any())
            {
                Characters.RemoveAt(0);
            }

            AddWarrior();
        }

        private void onClickCharacter(AnimatedImage<Models.WariorAnimationStatesEnum> animation)
        {
            // Taps after the game ends are ignored.
            if (isEndGame)
                return;

            BloodAnimation(animation);

            DependencyService.Get<IAudio>().Play("once", false);

            Scores++;
            scoreLabel.Text = Scores.ToString();
            animation.Stop();
            animation.IsVisible = false;
            lock (grid.Children)
            {
                grid.Children.Remove(animation);
            }
            var resultRemove = Characters.FirstOrDefault(f => f.Value == animation);
            Characters.Remove(resultRemove);
        }

        private void BloodAnimation(AnimatedImage<Models.WariorAnimationStatesEnum> warrior)
        {
            // Shuffles the five renderers with random keys 0–6 and takes the first that differs
            // from the last one, so consecutive effects never share a renderer.
            lastrenderer = rendererForBlood.OrderBy(o => rand.Next(0, 7)).FirstOrDefault(f => f != lastrenderer);

            var blood = EffectAnimation.GetEffect(
                lastrenderer,
                100,
                "Effects.blood.1.png",
                "Effects.blood.2.png",
                "Effects.blood.3.png",
                "Effects.blood.4.png",
                "Effects.blood.5.png",
                "Effects.blood.6.png"
                );

            lock (gridForBlood.Children)
            {
                // The effect goes in the warrior's column and at its current vertical offset.
                int column = Grid.GetColumn(warrior);
                gridForBlood.Children.Add(lastrenderer, column, 0);
            }
            lastrenderer.TranslationY = warrior.TranslationY;
            lastrenderer.Rotation = rand.Next(0, 360);
            blood.Start();
        }

        async void ShowEndGamePopUp(int sleep)
        {
            times++;
            Settings.eventTracker.SendEvent("EndEvent", new Dictionary<string, string> { { "Scores", Scores.ToString() }, { "Times", times.ToString() } });
            List<PopupButtonModel> listOfButtons = new List<PopupButtonModel>
            {
                (new PopupButtonModel(1, "Again", "\uf2f9", "#D42F2F", () => Restart())),
                (new PopupButtonModel(2, "Share", "\uf1e0", "#71A63C", () =>
                {
                    SmallActions.ShareHelper.Share(
                        string.Format("I got {0} scores!", Scores),
                        string.Format("I got {0} scores!", Scores),
                        Settings.UrlToGooglePlay);
                    Settings.eventTracker.SendEvent("Share");
                    Restart();
                }))
            };

            // If the ad call returns in under two seconds, the thread sleeps for sleep ms (700
            // from the caller), so the popup is not shown immediately.
            DateTime startTime = DateTime.Now;
            await SmallActions.AddManager.ShowAds();

            if (DateTime.Now - startTime < new TimeSpan(0, 0, 2))
            {
                Thread.Sleep(sleep);
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // Both buttons call Restart, which resets Scores to zero.
                PopupPage.Show($"Scores:\n{Scores}", $"Best:\n{Settings.SavedData.BestScores}", listOfButtons, 35);
                SmallActions.RateApp.RateMyApp();
            });
        }
    }
}
