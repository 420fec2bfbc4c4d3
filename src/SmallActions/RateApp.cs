/*
 * Asks the player once per process to rate the app.
 */
namespace WarriorSmasher.SmallActions
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    public static class RateApp
    {
        public static bool RateQuestionShowed { get; set; }
        public static void RateMyApp()
        {
            // The prompt appears only when the app is not yet rated, BestScores is 21 or more, and
            // it has not been shown this run. RateQuestionShowed is static and not saved, so
            // choosing "Later" allows the prompt again after a restart.
            if (!Settings.SavedData.IsAppRated && Settings.SavedData.BestScores > 20 && !RateQuestionShowed)
            {
                RateQuestionShowed = true;
                PopupPage.Show(
                       "Rate this app",
                       "If you enjoy this app, would you mind taking a moment to rate it? It won't take more than a minute. Thank you for your support!",
                       new List<PopupButtonModel>()
                       {
                           new PopupButtonModel(1, "Rate now!", "\uF005", Color.Gold, () =>
                           {
                                // Marking the app rated and saving makes the first condition fail
                                // on every later launch, so the player is not asked again.
                                Device.OpenUri(new Uri(Settings.UrlToGooglePlay));
                                Settings.SavedData.IsAppRated = true;
                                DataManager.Save();
                                Settings.eventTracker.SendEvent("RateApp");
                           }),
                           new PopupButtonModel(2, "Later", "\uF017", "#71A63C", () =>
                           {

                           })
                       },
                       25
                   );
            }
        }
    }
}
