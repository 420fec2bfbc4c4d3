/*
 * Drives the running game end to end through the Game helper. Each test starts the app, sometimes
 * from a prepared ModelToSave, then taps controls by their text or by a regex and forces round
 * ends. It then checks popup labels, the score label, the saved model and the output text read
 * back from a mark taken earlier. The static helpers read UI elements inside Game.OnLoop. Static
 * state such as Settings.SavedData and RateApp.RateQuestionShowed carries across calls, and some
 * tests set it directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using WarriorSmasher.Controls;
using WarriorSmasher.Models;
using WarriorSmasher.SmallActions;
using Xamarin.Forms;
using Xunit;

namespace WarriorSmasher.Tests
{
    public class GameTests
    {
        const string StoreLink = "https://play.google.com/store/apps/details?id=com.fennevia.warriorsmasher";

        /// <summary>
        /// The cast only works once MainPage has become a NavigationPage, so callers use it after
        /// Start has waited for the road, or after an explicit wait.
        /// </summary>
        static RoadPage Road(App app) => Game.OnLoop(() => (RoadPage)((NavigationPage)app.MainPage).CurrentPage);

        /// <summary>
        /// The score is read as label text, so checks compare strings such as "1".
        /// </summary>
        static string Score(RoadPage road) => Game.OnLoop(() => road.FindByName<Label>("scoreLabel").Text);

        /// <summary>
        /// Collects every label text under the topmost popup in descendant order; Last throws when
        /// no popup is open.
        /// </summary>
        static string[] PopupTexts() => Game.OnLoop(() => ((IElementController)PopupNavigation.Instance.PopupStack.Last()).Descendants().OfType<Label>().Select(l => l.Text).ToArray());

        [Fact]
        public void StartShowsLoadingThenTheRoadWithPlay()
        {
            // The mark is taken before Start so the StartPage event written during launch falls
            // inside the checked output.
            int mark = Game.Mark();
            // With waitForRoad false, Start returns while LoadingPage is still MainPage.
            var app = Game.Start(waitForRoad: false);
            Assert.Contains("Loading...", Game.Screen());
            Assert.IsType<LoadingPage>(app.MainPage);

            Game.WaitFor(() => app.MainPage is NavigationPage, "the road page");
            Assert.IsType<RoadPage>(Road(app));
            Assert.Contains("Play", PopupTexts());
            Assert.Contains("event: StartPage", Game.Said(mark));
        }

        [Fact]
        public void TappingAWarriorScoresAndSpillsBloodInItsLane()
        {
            var road = Road(Game.Start());
            Game.Tap("Play");
            int mark = Game.Mark();
            // Tap returns the tapped element, whose Parent is the warrior view; it is captured
            // before the tap removes it from the grid.
            var warrior = (View)Game.Tap(@"lane \d").Parent;

            Assert.Equal("1", Score(road));
            Assert.Contains("sound: once", Game.Said(mark));
            Game.OnLoop(() =>
            {
                Assert.DoesNotContain(warrior, road.FindByName<Grid>("grid").Children);
                var blood = road.FindByName<Grid>("gridForBlood").Children.OfType<ImageRenderer>().Single();
                // Exactly one blood image must exist, and it must share the killed warrior's
                // column.
                Assert.Equal(Grid.GetColumn(warrior), Grid.GetColumn(blood));
            });
            Game.EndRound();
        }

        [Fact]
        public void AWarriorInTownEndsTheRoundAndSavesOnlyABeatenBest()
        {
            // The saved best is 1. Two hits score 2, which beats it, so both the popup and the
            // saved model show 2.
            Game.Start(new ModelToSave { BestScores = 1 });
            Game.Tap("Play");
            Game.Tap(@"lane \d");
            Game.Tap(@"lane \d");
            int mark = Game.Mark();
            Game.EndRound();
            // The whole label order is checked, including the two single-character labels before
            // Again and Share.
            Assert.Equal(new[] { "Best:\n2", "Scores:\n2", "\uf2f9", "Again", "\uf1e0", "Share" }, PopupTexts());
            Assert.Contains("event: EndEvent Scores=2 Times=1", Game.Said(mark));
            Assert.Equal(2, Game.Saved().BestScores);

            Game.Tap("Again");
            mark = Game.Mark();
            // The second round scores 0, which does not beat the best, so the saved best stays 2.
            // Times counts rounds ended, giving 2.
            Game.EndRound();
            Assert.Contains("Best:\n2", PopupTexts());
            Assert.Contains("Scores:\n0", PopupTexts());
            Assert.Contains("event: EndEvent Scores=0 Times=2", Game.Said(mark));
            Assert.Equal(2, Game.Saved().BestScores);
        }

        [Fact]
        public void AgainRestartsAtZeroAndShareSharesTheScore()
        {
            var road = Road(Game.Start());
            Game.Tap("Play");
            Game.Tap(@"lane \d");
            Game.EndRound();
            Game.Tap("Again");
            Assert.Equal("0", Score(road));
            Game.Tap(@"lane \d");
            Game.EndRound();

            int mark = Game.Mark();
            Game.Tap("Share");
            Assert.Contains($"share: I got 1 scores! | I got 1 scores! | {StoreLink}\n", Game.Said(mark));
            Assert.Contains("event: Share", Game.Said(mark));
            // After Share the score is 0, no popup remains and a new warrior appears, so Share
            // also restarts play.
            Assert.Equal("0", Score(road));
            Assert.Null(Game.TopPopup());
            Game.WaitFor(() => road.FindByName<Grid>("grid").Children.OfType<AnimatedImage<WariorAnimationStatesEnum>>().Any(), "a new warrior");
            Game.EndRound();
        }

        [Fact]
        public void TheRatingPromptAsksOnceARunWhileUnratedWithABestAbove20()
        {
            // A best of 20 is not above 20, so the first round end shows only the end popup.
            Game.Start(new ModelToSave { BestScores = 20 });
            Game.Tap("Play");
            Game.EndRound();
            Assert.Contains("Again", PopupTexts());

            Game.OnLoop(() => Settings.SavedData.BestScores = 21);
            Game.Tap("Again");
            Game.EndRound();
            // With the best at 21 a prompt appears; Later closes it without setting IsAppRated.
            Game.Tap("Later");
            Assert.Contains("Again", PopupTexts());
            Assert.False(Settings.SavedData.IsAppRated);

            // RateQuestionShowed is still true, so this round end does not ask again.
            Game.Tap("Again");
            Game.EndRound();
            Assert.Contains("Again", PopupTexts());

            // A new run may ask again.
            RateApp.RateQuestionShowed = false;
            Game.Tap("Again");
            Game.EndRound();
            int mark = Game.Mark();
            Game.Tap("Rate now!");
            Assert.Contains($"open {StoreLink}\n", Game.Said(mark));
            Assert.Contains("event: RateApp", Game.Said(mark));
            Assert.True(Game.Saved().IsAppRated);

            // Even with the flag reset, a rated app gets no prompt.
            RateApp.RateQuestionShowed = false;
            Game.Tap("Again");
            Game.EndRound();
            Assert.Contains("Again", PopupTexts());
        }

        [Fact]
        public void TheBestScoreAndTheRatedFlagComeBackInANewApp()
        {
            Game.Start(new ModelToSave { IsAppRated = true });
            Game.Tap("Play");
            Game.Tap(@"lane \d");
            Game.EndRound();

            // Launch builds a new app that must reload the best of 1 and the rated flag from
            // storage.
            Game.Launch();
            Assert.Equal(1, Settings.SavedData.BestScores);
            Assert.True(Settings.SavedData.IsAppRated);
        }

        [Fact]
        public void StoredMessagesWithAUrlOpenOnceAndAreSaved()
        {
            // Messages 1 and 2 store their url under keys of different case, and each must open
            // exactly once. Message 3 is already Reworked and must not open.
            int mark = Game.Mark();
            Game.Start(new ModelToSave
            {
                Messages =
                {
                    new ModelToSave.Message { MessageId = "1", Data = new Dictionary<string, string> { { "URL", "https://example.com/1" } } },
                    new ModelToSave.Message { MessageId = "2", Data = new Dictionary<string, string> { { "url", "https://example.com/2" } } },
                    new ModelToSave.Message { MessageId = "3", Reworked = true, Data = new Dictionary<string, string> { { "url", "https://example.com/3" } } },
                }
            });
            Game.WaitFor(() => Game.Saved().Messages.All(m => m.Reworked), "the messages handled and saved");
            Assert.Single(Regex.Matches(Game.Said(mark), "open https://example.com/1\n"));
            Assert.Single(Regex.Matches(Game.Said(mark), "open https://example.com/2\n"));
            Assert.DoesNotContain("open https://example.com/3", Game.Said(mark));
        }

        [Fact]
        public void TheInterstitialShowsOnEveryThirdRoundEnd()
        {
            Game.Start();
            Game.Tap("Play");
            var ads = new List<bool>();
            // Play starts the first of six rounds, and Again starts each later one.
            for (int round = 0; round < 6; round++)
            {
                if (round > 0)
                    Game.Tap("Again");
                int mark = Game.Mark();
                Game.EndRound();
                ads.Add(Game.Said(mark).Contains("interstitial ad: " + Settings.InterstitialAdId));
            }
            Assert.Equal(2, ads.Count(shown => shown));
            // Exactly two ads must be three rounds apart. For example, if the first shows at index
            // 2, the last must be at index 5.
            Assert.Equal(ads.IndexOf(true) + 3, ads.LastIndexOf(true));
        }
    }
}
