namespace WarriorSmasher.Controls
{
    using Xamarin.Forms;

    /// <summary>
    /// Shows an image embedded in this assembly under src/Media.
    /// </summary>
    public class ImageRenderer : Image
    {
        /// <summary>
        /// The resource name without its "WarriorSmasher.Media." prefix, e.g. "Effects.blood.1.png".
        /// </summary>
        public string EmbeddedImage { set { Source = ImageSource.FromResource("WarriorSmasher.Media." + value, typeof(ImageRenderer).Assembly); } }
    }
}
