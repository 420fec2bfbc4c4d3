/*
 * Loads data, resolves an event tracker, then shows a loading page while its loading pass runs on
 * a background task; afterwards the main page becomes a navigation page rooted at the road page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using WarriorSmasher.SmallActions;
using WarriorSmasher.Interfaces;

namespace WarriorSmasher
{
    public partial class App : Application
	{
		public App ()
		{
			InitializeComponent();
            
            DataManager.LoadData();
            Settings.eventTracker = DependencyService.Get<IEventTracker>();

			var loadingPage = new LoadingPage();
			MainPage = loadingPage;

			Task.Run(async () =>
			{
				await loadingPage.Loading();

				// The continuation runs on a thread-pool thread, so the main page must be replaced
				// on the UI thread.
				Device.BeginInvokeOnMainThread(() =>
				{
                    MainPage = new NavigationPage(new RoadPage());
				});
			});
        }

        protected override void OnStart ()
		{
			// Handle when your app starts
			DataManager.MessageInterpreter();
		}

		protected override void OnSleep ()
		{

			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
			// Handle when your app resumes
		}
	}
}
