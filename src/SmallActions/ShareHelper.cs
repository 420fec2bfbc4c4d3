/*
 * Passes a title, text and link to the platform share sheet.
 */
namespace WarriorSmasher.SmallActions
{
    using Plugin.Share;
    using Plugin.Share.Abstractions;
    
    public static class ShareHelper
    {
        public static void Share(string title, string text, string url)
        {
            // On platforms without share support, the call does nothing.
            if (!CrossShare.IsSupported)
                return;

            // The title is used both in the message and as the chooser heading.
            CrossShare.Current.Share(new ShareMessage
            {
                Title = title,
                Text = text,
                Url = url,
            },
            new ShareOptions
            {
                ChooserTitle = title
            });
        }
    }
}
