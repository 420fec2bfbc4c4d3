/*
 * Builds and shows modal popups from a grid of title, middle and button rows. Each static Show
 * overload creates a page, fills some of those rows, then pushes the page through the popup
 * navigation service and returns it. Each Make method sets the height of the row it fills and adds
 * its content to that cell. Buttons are sorted by Position before layout. Each button tap closes
 * the popup, runs that button's action and plays a click sound. Back presses and background taps
 * do not dismiss the page, so closing is left to the buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WarriorSmasher.Interfaces;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WarriorSmasher
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Font names come from Settings once per page instance and are shared by every label the
        /// Make methods create.
        /// </summary>
        string IconFontSolid = Settings.IconFontSolid;
        string IconFontRegular = Settings.IconFontRegular;
        string Font = Settings.Font;
        Color TextColor = Color.Black;

        /// <summary>
        /// Places the title in grid row 0, the description in row 1 and the buttons in row 2.
        /// PushAsync is not awaited, so the page is returned before it appears, which lets callers
        /// chain HideBox.
        /// </summary>
        public static PopupPage Show(string title, string description, List<PopupButtonModel> buttons, int descriptionFontSize)
        {
            var popup = new PopupPage();

            popup.MakeDescription(description, descriptionFontSize);
            popup.MakeTitle(title);
            popup.MakeButtons(buttons.OrderBy(o => o.Position).ToList());

            PopupNavigation.Instance.PushAsync(popup);

            return popup;
        }
        /// <summary>
        /// Button-only popup: it has no title or middle row, and uses the large sizes (150 for
        /// icons, 40 for text) with white button text.
        /// </summary>
        public static PopupPage Show(List<PopupButtonModel> buttons)
        {
            var popup = new PopupPage();

            popup.MakeButtons(buttons.OrderBy(o => o.Position).ToList(), true);

            PopupNavigation.Instance.PushAsync(popup);

            return popup;
        }
        /// <summary>
        /// Uses the enlarged layout, shows the description text in the title slot at size 30, and
        /// puts the image in the middle row.
        /// </summary>
        public static PopupPage Show(List<PopupButtonModel> buttons, string description, string image)
        {
            var popup = new PopupPage();

            popup.MakeBigPopup();
            popup.MakeTitle(description, 30);
            popup.MakeImage(image);
            popup.MakeButtons(buttons.OrderBy(o => o.Position).ToList());

            PopupNavigation.Instance.PushAsync(popup);

            return popup;
        }
        /// <summary>
        /// Returns the same page so it can be chained directly onto a Show call.
        /// </summary>
        public PopupPage HideBox()
        {
            boxView.IsVisible = false;

            return this;
        }

        /// <summary>
        /// Star weights give the middle row 8 of 10 parts of the height and the middle column 7 of
        /// 9 parts of the width, so the content area fills most of the screen.
        /// </summary>
        private void MakeBigPopup()
        {
            mainRow0.Height = new GridLength(1, GridUnitType.Star);
            mainRow1.Height = new GridLength(8, GridUnitType.Star);
            mainRow2.Height = new GridLength(1, GridUnitType.Star);

            mainColumn0.Width = new GridLength(1, GridUnitType.Star);
            mainColumn1.Width = new GridLength(7, GridUnitType.Star);
            mainColumn2.Width = new GridLength(1, GridUnitType.Star);
        }

        /// <summary>
        /// Private, so a page can only be created through the Show overloads.
        /// </summary>
        private PopupPage()
        {            
            InitializeComponent();

            // Background taps must not close the popup, because a button tap is what runs the
            // chosen action.
            CloseWhenBackgroundIsClicked = false;
        }

        /// <summary>
        /// Public with a default size, so a caller can add a title to a page returned by Show.
        /// </summary>
        public void MakeTitle(string title, int fontSize = 35)
        {
            row1.Height = new GridLength(1, GridUnitType.Star);

            grid.Children.Add(new Label()
            {
                Text = title, 
                FontFamily = Font, 
                TextColor = TextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = fontSize
            }, 0, 0);
        }
        private void MakeDescription(string description, int fontSize = 20)
        {
            row2.Height = new GridLength(2, GridUnitType.Star);

            grid.Children.Add(new Label()
            {
                Text = description, 
                FontFamily = Font,
                TextColor = TextColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = fontSize,
            }, 0, 1);
        }
        private void MakeImage(string image)
        {
            row2.Height = new GridLength(2, GridUnitType.Star);

            grid.Children.Add(new Image()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = ImageSource.FromFile(image),
            }, 0, 1);
        }
        /// <summary>
        /// Each button adds one equal star column. For example, three buttons get a third of the
        /// width each. In every column the icon takes 5 of 6 parts of the height and the label
        /// takes 1. The negative margins let glyphs overflow their cells.
        /// </summary>
        private void MakeButtons(List<PopupButtonModel> buttons, bool isBigButtons = false)
        {
            row3.Height = new GridLength(1, GridUnitType.Star);

            Grid buttonRoot = new Grid();

            buttonRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            buttonRoot.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            for (int i = 0; i < buttons.Count; i++)
            {
                buttonRoot.ColumnDefinitions.Add(new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) });

                var button = buttons[i];

                Label icon = new Label()
                {
                    Text = button.Icon,
                    FontFamily = IconFontSolid,
                    TextColor = button.Color,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(-10, -10, -10, -10),
                    FontSize = isBigButtons ? 150 : 60
                };
                // The icon goes in row 0 and is aligned to the bottom, so it sits right above its
                // label.
                buttonRoot.Children.Add(icon, i, 0);

                Label text = new Label()
                {
                    Text = button.Text,
                    FontFamily = Font,
                    TextColor = isBigButtons ? Color.White : TextColor,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(-10, -10, -10, -10),
                    FontSize = isBigButtons ? 40 : 25
                };
                buttonRoot.Children.Add(text, i, 1);

                var recogniser = new TapGestureRecognizer();
                // The handler pops the popup before running the action, so an action that opens
                // another popup pushes it onto an already closed stack. The button variable is
                // declared inside the loop, so each handler keeps its own button.
                recogniser.Tapped += (s, e) =>
                {
                    PopupNavigation.Instance.PopAsync();

                    button.Click.Invoke();

                    DependencyService.Get<IAudio>().Play("click");
                };
                // A single recogniser is shared by the icon and the label, so tapping either one
                // fires the handler once.
                icon.GestureRecognizers.Add(recogniser);
                text.GestureRecognizers.Add(recogniser);
            }

            grid.Children.Add(buttonRoot, 0, 2);
        }
        /// <summary>
        /// Always lays out three columns and marks the first `stars` of them. For stars = 2, icons
        /// 0 and 1 animate after 200 and 400 ms and the third keeps the regular font. Values above
        /// 3 mark all three.
        /// </summary>
        private void MakeStars(int stars)
        {
            row2.Height = new GridLength(2, GridUnitType.Star);

            Grid starsRoot = new Grid();

            for (int i = 0; i < 3; i++)
            {
                starsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Label icon = new Label()
                {
                    Text = "\uF005",
                    FontFamily = IconFontRegular,
                    TextColor = Color.Gold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(-10, -30, -10, i == 1 ? 10 : -10),
                    FontSize = 60
                };

                starsRoot.Children.Add(icon, i, 0);

                if (i + 1 <= stars)
                {
                    int delay = (i + 1) * 200;
                    // Each filled icon shrinks to zero, switches to the solid font and grows back.
                    // The staggered delay makes the icons fill one after another.
                    System.Threading.Tasks.Task.Run(async () =>
                    {
                        System.Threading.Thread.Sleep(delay);
                        await icon.ScaleTo(0, 250);
                        // Changing the font is marshalled to the main thread because this code
                        // runs on a pool thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            icon.FontFamily = IconFontSolid;
                            icon.TextColor = Color.Gold;
                        });
                        icon.ScaleTo(1, 350);
                    });
                }
            }

            grid.Children.Add(starsRoot, 0, 1);
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so the popup stays open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
    /// <summary>
    /// Holds the data for one popup button. Position only sets the order, and OrderBy keeps list
    /// order for equal positions.
    /// </summary>
    public class PopupButtonModel
    {
        public PopupButtonModel(int position, string text, string icon, string iconColor, Action onclick)
        {
            Position = position;
            Text = text;
            Icon = icon;
            // The colour string is parsed with Color.FromHex.
            Color = Xamarin.Forms.Color.FromHex(iconColor);
            Click = onclick;
        }
        public PopupButtonModel(int position, string text, string icon, Color color, Action onclick)
        {
            Position = position;
            Text = text;
            Icon = icon;
            Color = color;
            Click = onclick;
        }

        public int Position { get; set; }
        public string Icon { get; set; }
        public Color Color { get; set; }
        public string Text { get; set; }
        public Action Click { get; set; }
    }
}
