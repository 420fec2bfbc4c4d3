// Stand-ins for the services that the phone's platform project registers with DependencyService:
// Xamarin.Forms' system resources and stored properties, and the game's sound, analytics and
// interstitial ad. Each of the game's services writes one line to standard output.
using Xamarin.Forms;

[assembly: Dependency(typeof(WarriorSmasher.Host.SystemResourcesProvider))]
[assembly: Dependency(typeof(WarriorSmasher.Host.PropertiesFile))]
[assembly: Dependency(typeof(WarriorSmasher.Host.Audio))]
[assembly: Dependency(typeof(WarriorSmasher.Host.EventTracker))]
[assembly: Dependency(typeof(WarriorSmasher.Host.InterstitialAds))]

namespace WarriorSmasher.Host
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using WarriorSmasher.Interfaces;
    using Xamarin.Forms.Internals;

    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Keeps Application.Properties in a JSON file, so that they last from one launch to the next.
    /// </summary>
    public class PropertiesFile : IDeserializer
    {
        public static string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WarriorSmasher", "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
                : new Dictionary<string, object>();
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }

    public class Audio : IAudio
    {
        public void Play(string soundName, bool loop = false) => Console.WriteLine("sound: " + soundName);
    }

    public class EventTracker : IEventTracker
    {
        public void SendEvent(string eventName) => Console.WriteLine("event: " + eventName);

        public void SendEvent(string eventName, Dictionary<string, string> parameters) =>
            Console.WriteLine("event: " + eventName + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));
    }

    public class InterstitialAds : IAdmobInterstitialAds
    {
        public Task Display(string adUnitId)
        {
            Console.WriteLine("interstitial ad: " + adUnitId);
            return Task.CompletedTask;
        }
    }
}
