using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Rg.Plugins.Popup.Services;
using WarriorSmasher.Controls;
using WarriorSmasher.Models;
using Xamarin.Forms;
using Xunit;

namespace WarriorSmasher.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Whether a frame shown on an ImageRenderer names an embedded image.
        /// </summary>
        static bool HasImage(ImageRenderer renderer) => ((StreamImageSource)renderer.Source).Stream(CancellationToken.None).Result != null;

        /// <summary>
        /// Attack shows its two blood frames once, and then its next step switches to Idle, whose
        /// single frame names no image and repeats. The first five sources therefore read true,
        /// true, false, false, false.
        /// </summary>
        [Fact]
        public void AnimatedImagePlaysAPassThenItsNextStepUntilStoppedAndAnEffectPlaysOnce()
        {
            // Idle names no image, so its frames show as sources with nothing in them.
            var animations = new List<AnimationModel<WariorAnimationStatesEnum>>
            {
                new AnimationModel<WariorAnimationStatesEnum>(WariorAnimationStatesEnum.Attack, "Effects.blood.1.png", "Effects.blood.2.png").SetTime(20).SetNextStep(WariorAnimationStatesEnum.Idle),
                new AnimationModel<WariorAnimationStatesEnum>(WariorAnimationStatesEnum.Idle, "none.png").SetTime(20),
            };
            var frames = new List<bool>();
            var image = Game.OnLoop(() =>
            {
                var animated = new AnimatedImage<WariorAnimationStatesEnum>(animations, WariorAnimationStatesEnum.Attack);
                // Single also checks that the animated image holds exactly one ImageRenderer,
                // whose Source changes are counted as frames.
                var renderer = animated.Children.OfType<ImageRenderer>().Single();
                renderer.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Image.Source))
                        frames.Add(HasImage(renderer));
                };
                return animated;
            });
            Game.WaitFor(() => frames.Count >= 5, "five frames");
            Game.OnLoop(() => Assert.Equal(new[] { true, true, false, false, false }, frames.Take(5)));

            // Stop is called off the loop. The first 200 ms sleep lets any frame already queued
            // land before counting, and the second shows that no more arrive.
            image.Stop();
            Thread.Sleep(200);
            int count = Game.OnLoop(() => frames.Count);
            Thread.Sleep(200);
            Assert.Equal(count, Game.OnLoop(() => frames.Count));

            var effectFrames = new List<bool>();
            var effect = new ImageRenderer();
            effect.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Image.Source))
                    effectFrames.Add(HasImage(effect));
            };
            // This effect renderer is never added to a page. Its task ends after the last frame,
            // so each of the three frames is recorded exactly once.
            EffectAnimation.GetEffect(effect, 20, "Effects.blood.1.png", "Effects.blood.2.png", "Effects.blood.3.png").Start().Wait();
            Game.OnLoop(() => Assert.Equal(new[] { true, true, true }, effectFrames));
        }

        /// <summary>
        /// Moves a label from cell (0,0) to column 1, row 2, plays two frames over the marker's
        /// cell, then runs shake, select and rescale. After each step the label must sit where it
        /// ended, with no translation left over and a scale of 1.
        /// </summary>
        [Fact]
        public void AnimationHelperEndsWhereItShould()
        {
            var grid = new Grid();
            var label = new Label();
            var marker = new BoxView();
            var shown = new List<string>();
            Image frames = null;
            Game.OnLoop(() =>
            {
                grid.Children.Add(label, 0, 0);
                grid.Children.Add(marker, 2, 1);
                grid.Layout(new Rectangle(0, 0, 300, 300));
                // The handler is attached after the label and marker are added, so it catches only
                // the frame image that Animation adds. It records the file names of that image's
                // sources in order.
                grid.ChildAdded += (s, e) =>
                {
                    if (e.Element is Image image)
                    {
                        frames = image;
                        image.PropertyChanged += (s2, e2) =>
                        {
                            if (e2.PropertyName == nameof(Image.Source))
                                shown.Add(((FileImageSource)image.Source).File);
                        };
                    }
                };
            });

            AnimationHelper.MoveTo(grid, label, 1, 2, 50).Wait();
            Game.OnLoop(() =>
            {
                Assert.Contains(label, grid.Children);
                Assert.Equal((1, 2), (Grid.GetColumn(label), Grid.GetRow(label)));
                Assert.Equal((0.0, 0.0), (label.TranslationX, label.TranslationY));
            });

            AnimationHelper.Animation(grid, marker, 60, "a.png", "b.png").Wait();
            Game.OnLoop(() =>
            {
                Assert.Equal(new[] { "a.png", "b.png" }, shown);
                // The frame image took the marker's cell, column 2 and row 1, and is gone from the
                // grid after its last frame.
                Assert.Equal((2, 1), (Grid.GetColumn(frames), Grid.GetRow(frames)));
                Assert.DoesNotContain(frames, grid.Children);
            });

            AnimationHelper.Shake(label, 3).Wait();
            AnimationHelper.Select(label, AnimationHelper.SideEnum.Left, 30).Wait();
            AnimationHelper.Rescale(label, 2, 30).Wait();
            Game.OnLoop(() => Assert.Equal((0.0, 0.0, 1.0), (label.TranslationX, label.TranslationY, label.Scale)));
        }

        /// <summary>
        /// Icon puts its glyph in Text, and null gives an empty string. IconType switches
        /// FontFamily to the regular font and back again.
        /// </summary>
        [Fact]
        public void IconControlShowsTheGlyphInTheChosenFont()
        {
            Game.OnLoop(() =>
            {
                var icon = new IconControl { Icon = Icon.star };
                Assert.Equal("\uf005", icon.Text);
                Assert.Equal(Settings.IconFontSolid, icon.FontFamily);
                icon.Icon = null;
                Assert.Equal("", icon.Text);
                icon.IconType = IconType.Regular;
                Assert.Equal(Settings.IconFontRegular, icon.FontFamily);
                icon.IconType = IconType.Solid;
                Assert.Equal(Settings.IconFontSolid, icon.FontFamily);
            });
        }

        /// <summary>
        /// The buttons are passed as Second then First, and the screen lists them in position
        /// order: First as entry 2 and Second as entry 4. One color is given as a hex string and
        /// the other as a Color.
        /// </summary>
        [Fact]
        public void PopupButtonsFollowTheirPositionAndATapClosesRunsAndClicks()
        {
            var clicked = new List<string>();
            Game.OnLoop(() =>
            {
                // The screen shows only the top pop-up, so any left from earlier tests are closed
                // first.
                Game.CloseAllPopups();
                PopupPage.Show("Title", "Text", new List<PopupButtonModel>
                {
                    new PopupButtonModel(2, "Second", "\uf002", "#000000", () => clicked.Add("Second")),
                    new PopupButtonModel(1, "First", "\uf001", Color.Red, () => clicked.Add("First")),
                }, 20);
            });
            Assert.Matches(@"^--- PopupPage ---\n(.*\n)*\[2\] First\n(.*\n)*\[4\] Second\n", Game.Screen());

            // Said(mark) returns only what was printed after this point, here the tap's output.
            int mark = Game.Mark();
            Game.Tap("Second");
            Assert.Equal(new[] { "Second" }, clicked);
            Assert.Null(Game.TopPopup());
            Assert.Contains("sound: click", Game.Said(mark));

            Game.OnLoop(() =>
            {
                // This overload takes the buttons, a description and an image file name, and both
                // must appear among the page's descendants.
                var popup = PopupPage.Show(new List<PopupButtonModel> { new PopupButtonModel(1, "Ok", "\uf00c", "#000000", () => { }) }, "Description", "picture.png");
                var views = ((IElementController)popup).Descendants().ToList();
                Assert.Contains("Description", views.OfType<Label>().Select(l => l.Text));
                Assert.Equal("picture.png", ((FileImageSource)views.OfType<Image>().Single().Source).File);
                // Closing it leaves no pop-up for the tests that follow.
                PopupNavigation.Instance.PopAsync();
            });
        }
    }
}
