// Stand-in for Rg.Plugins.Popup (not served here): the pop-up page, its scale animation settings
// and the navigation that keeps the stack of pop-ups now shown. Only what WarriorSmasher calls.
namespace Rg.Plugins.Popup.Pages
{
    using Rg.Plugins.Popup.Animations;
    using Xamarin.Forms;

    /// <summary>
    /// A page shown over the current page by PopupNavigation.
    /// </summary>
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom,
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Enums;
    using Xamarin.Forms;

    /// <summary>
    /// How a pop-up scales in and out; kept for the platform that draws it.
    /// </summary>
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Rg.Plugins.Popup.Pages;

    /// <summary>
    /// The stack of pop-ups now shown; the last one is on top.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToList(); }
        }

        public Task PushAsync(PopupPage page)
        {
            lock (stack) stack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync()
        {
            lock (stack)
            {
                if (stack.Count > 0)
                    stack.RemoveAt(stack.Count - 1);
            }
            return Task.CompletedTask;
        }
    }
}
