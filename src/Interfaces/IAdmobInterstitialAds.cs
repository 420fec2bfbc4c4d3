namespace WarriorSmasher.Interfaces
{
    using System.Threading.Tasks;

    /// <summary>
    /// Full-screen ad that the platform project registers with DependencyService; the task ends
    /// when the ad is closed.
    /// </summary>
    public interface IAdmobInterstitialAds
    {
        Task Display(string adUnitId);
    }
}
