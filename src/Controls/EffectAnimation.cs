/*
 * Plays a fixed list of images once on an existing ImageRenderer, as opposed to the looping state
 * animation. GetEffect only builds the object. Start runs the frames on a background task, posting
 * each image to the main thread. The returned task completes after the last frame's sleep, so 5
 * frames at 100 ms finish after about 500 ms. The last image remains shown, and calling Start
 * again replays the sequence.
 */
namespace WarriorSmasher.Controls
{
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public class EffectAnimation
    {
        private string[] Images;
        private int TimePerFrame;
        ImageRenderer Control;

        private EffectAnimation(ImageRenderer control, int timePerFrame, params string[] images)
        {
            this.TimePerFrame = timePerFrame;
            this.Control = control;
            this.Images = images;
        }

        public Task Start()
        {
            return Task.Run(() =>
            {
                foreach (var image in Images)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Control.EmbeddedImage = image;
                    });
                    Thread.Sleep(TimePerFrame);
                }
            });
        }

        public static EffectAnimation GetEffect(ImageRenderer control, int timePerFrame, params string[] images)
        {
            return new EffectAnimation(control, timePerFrame, images);
        }
    }
}
