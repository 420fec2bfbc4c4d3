// Stand-in for Xam.Plugin.Share (not served here). There is no share sheet: a share is written to
// standard output as one line and reported as done. Only what WarriorSmasher calls.
namespace Plugin.Share
{
    using System;
    using System.Threading.Tasks;
    using Plugin.Share.Abstractions;

    public static class CrossShare
    {
        public static bool IsSupported => true;

        public static ShareImplementation Current { get; } = new ShareImplementation();
    }

    public class ShareImplementation
    {
        public Task<bool> Share(ShareMessage message, ShareOptions options = null)
        {
            Console.WriteLine($"share: {message.Title} | {message.Text} | {message.Url}");
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class ShareOptions
    {
        public string ChooserTitle { get; set; }
    }
}
