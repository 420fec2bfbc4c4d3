/*
 * Persists the whole save model as one JSON string under the "json" key of
 * Application.Current.Properties and restores it on load. It also replays pending messages once,
 * shortly after start.
 */
namespace WarriorSmasher.SmallActions
{
    using Newtonsoft.Json;
    using System;
    using System.Linq;
    using System.Threading;
    using Xamarin.Forms;

    public static class DataManager
    {
        public static void Save()
        {
            Application.Current.Properties["json"] = JsonConvert.SerializeObject(Settings.SavedData);

            // The returned task is not awaited, so Save returns before the write finishes.
            Application.Current.SavePropertiesAsync();
        }
        
        public static void LoadData()
        {
            var properties = Application.Current.Properties;

            // When no key exists, SavedData keeps its defaults, with IsFirstOpen set to true.
            if (properties.ContainsKey("json"))
            {
                Settings.SavedData = JsonConvert.DeserializeObject<ModelToSave>((string)properties["json"]);
            }
        }

        /// <summary>
        /// Waits 2 seconds on a separate thread, then handles messages on the main thread. Any Data
        /// entry whose key is "url" in any letter case is opened as a URI. A failure such as a
        /// malformed URI is swallowed, and the message is still marked Reworked so it is not
        /// retried. For example, with two pending messages, one carrying "URL", the link opens,
        /// both are marked, and Save runs once.
        /// </summary>
        public static void MessageInterpreter()
        {
            new Thread(new ThreadStart(() =>
            {
                Thread.Sleep(2000);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool needsSave = false;
                    foreach (var message in Settings.SavedData.Messages.Where((w) => !w.Reworked))
                    {
                        try
                        {
                            if(message.Data != null)
                            {
                                foreach (var item in message.Data)
                                {
                                    if (item.Key.ToLower() == "url")
                                    {
                                        Device.OpenUri(new Uri(item.Value));
                                    }
                                }
                            }
                        }
                        catch { }

                        message.Reworked = true;
                        needsSave = true;
                    }

                    if (needsSave)
                        Save();
                });
            })).Start();
        }
    }
}
