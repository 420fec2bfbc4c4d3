/*
 * Limits interstitial ads to one in every three requests, using a static counter that lives only
 * for the current process.
 */
namespace WarriorSmasher.SmallActions
{
    using System.Threading.Tasks;
    using WarriorSmasher.Interfaces;
    using Xamarin.Forms;

    public class AddManager
    {
        private static int _adCounter = 0;

        /// <summary>
        /// Both branches return a task so callers can await either branch the same way.
        /// </summary>
        public static Task ShowAds()
        {
            if (IsShowAds)
            {
                return DependencyService.Get<IAdmobInterstitialAds>().Display(Settings.InterstitialAdId);
            }

            return Task.Run(() => { });
        }

        /// <summary>
        /// Each read increments the counter: calls 1 and 2 return false, call 3 returns true, and
        /// the pattern repeats at 6, 9 and so on.
        /// </summary>
        private static bool IsShowAds
        {
            get
            {
                _adCounter++;
                if (_adCounter % 3 == 0)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
