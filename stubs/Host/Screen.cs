// Stand-in for the phone's screen and touch: the page and the top pop-up as text, and taps on
// their numbered elements.
namespace WarriorSmasher.Host
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Rg.Plugins.Popup.Services;
    using WarriorSmasher.SmallActions;
    using Xamarin.Forms;

    public class Screen
    {
        static readonly Rectangle PhoneSize = new Rectangle(0, 0, 360, 640);

        string printed;
        List<View> printedTappables = new List<View>();

        /// <summary>
        /// The top pop-up, then the current page: their labels' texts and their tappable views,
        /// numbered. Lays both out at a phone's size. Runs on the main loop.
        /// </summary>
        public string Show(List<View> tappables)
        {
            var text = new StringBuilder();
            var mainPage = Application.Current?.MainPage;
            var page = (mainPage as NavigationPage)?.CurrentPage ?? mainPage;
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            mainPage?.Layout(PhoneSize);
            popup?.Layout(PhoneSize);
            foreach (var shown in new Page[] { popup, page }.Where(p => p != null))
            {
                text.AppendLine("--- " + shown.GetType().Name + " ---");
                foreach (var view in ((IElementController)shown).Descendants().OfType<View>().Where(v => v.IsVisible))
                {
                    if (view is Button || view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    {
                        tappables.Add(view);
                        string name = (view as Button)?.Text ?? (view as Label)?.Text;
                        text.AppendLine($"[{tappables.Count}] " + (string.IsNullOrEmpty(name) ? "lane " + Lane(view) : Printable(name)));
                    }
                    else if (view is Label label)
                        text.AppendLine(Printable(label.Text));
                    else if (view is AdmobControl banner)
                        text.AppendLine("banner ad: " + banner.AdUnitId);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Prints the screen where it has changed since it was last printed. The numbers always
        /// point at what is shown now, also when a new warrior looks the same as the one before.
        /// </summary>
        public void PrintIfChanged()
        {
            var tappables = new List<View>();
            string text = Show(tappables);
            printedTappables = tappables;
            if (text == printed)
                return;
            printed = text;
            Console.Write(text);
        }

        /// <summary>
        /// Taps number N of the last printed screen, as a finger would, if it is still shown.
        /// </summary>
        public void Tap(int number)
        {
            var shown = new List<View>();
            Show(shown);
            var view = number >= 1 && number <= printedTappables.Count ? printedTappables[number - 1] : null;
            if (view == null || !shown.Contains(view))
            {
                Console.WriteLine($"nothing to tap at {number}");
                return;
            }
            if (view is Button button)
                ((IButtonController)button).SendClicked();
            foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                recognizer.SendTapped(view);
        }

        /// <summary>
        /// The grid column of the cell that holds the view: a warrior's lane.
        /// </summary>
        static int Lane(Element element)
        {
            while (element != null && !element.IsSet(Grid.ColumnProperty))
                element = element.Parent;
            return element == null ? 0 : Grid.GetColumn(element);
        }

        /// <summary>
        /// Icon font glyphs are written as \uXXXX escapes.
        /// </summary>
        static string Printable(string text) =>
            string.Concat((text ?? "").Select(c => c >= '\ue000' && c <= '\uf8ff' ? $"\\u{(int)c:x4}" : c.ToString()));
    }
}
