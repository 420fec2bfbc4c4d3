/*
 * A label that shows a single icon glyph: Icon puts the glyph text into Text, and IconType picks
 * the solid or regular icon font.
 */
namespace WarriorSmasher.Controls
{
    using Xamarin.Forms;

    public class IconControl : Label
    {
        /// <summary>
        /// A null icon clears the label to an empty string.
        /// </summary>
        public Icon Icon { set { this.Text = value == null ? "" : value.Hash; } }

        /// <summary>
        /// Any value other than Solid selects the regular font.
        /// </summary>
        public IconType IconType { set
            {
                if (value == IconType.Solid)
                {
                    this.FontFamily = IconFontSolid;
                }
                else
                {
                    this.FontFamily = IconFontRegular;
                }
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these are already set when the
        /// constructor assigns IconType.
        /// </summary>
        string IconFontSolid = Settings.IconFontSolid;
        string IconFontRegular = Settings.IconFontRegular;

        public IconControl()
        {
            this.IconType = IconType.Solid;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalTextAlignment = TextAlignment.Center;
            this.HorizontalTextAlignment = TextAlignment.Center;
        }
    }
}
