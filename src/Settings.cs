/*
 * Static settings and mutable global state shared across the app: the loaded save data, sound
 * flag, colours, font references, the store link and ad identifiers.
 */
namespace WarriorSmasher
{
    using WarriorSmasher.Models;
    using Xamarin.Forms;

    public static class Settings
    {
        public static Interfaces.IEventTracker eventTracker;
        public static bool Sound = true;
        /// <summary>
        /// Replaced by DataManager.LoadData when a saved copy exists; otherwise these defaults
        /// remain.
        /// </summary>
        public static ModelToSave SavedData = new ModelToSave();
        public static Color BackgroundColor = Color.FromHex("#7cc43f");
        public static Color BackColor = Color.FromHex("#99A6B5");
        public static Color TextColor = Color.Black;
        public static string Font = "fortnite.ttf#Open Sans";
        public static string OctagonFont = "octagon.ttf#Open Sans";
        /// <summary>
        /// Read by IconControl's field initializers when each control is created.
        /// </summary>
        public static string IconFontSolid = "fa-solid.ttf#Open Sans";
        public static string IconFontRegular = "fa-regular.ttf#Open Sans";
        public static string UrlToGooglePlay = "https://play.google.com/store/apps/details?id=com.fennevia.warriorsmasher";

        public static string AdAppId = "ca-app-pub-0000000000000000~0000000000";
        public static string BannerAdId = "ca-app-pub-0000000000000000/0000000000";
        /// <summary>
        /// Passed to the interstitial display by AddManager.ShowAds.
        /// </summary>
        public static string InterstitialAdId = "ca-app-pub-0000000000000000/0000000001";
    }
}
