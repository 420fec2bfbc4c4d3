/*
 * Plays a looping frame animation chosen by a state value, with a transparent button laid over it
 * to catch taps. The constructor starts a background task that plays the frames of the model whose
 * State equals the current state. It posts each frame to the main thread and sleeps between
 * frames. SetState and Stop only write fields, and the loop reads them between cycles. On a state
 * change or a NextStep, the loop starts a fresh loop and ends its own.
 */
namespace WarriorSmasher.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class AnimatedImage<T> : Grid where T : struct
    {
        List<AnimationModel<T>> Animations = new List<AnimationModel<T>>();
        ImageRenderer MainImage;

        public delegate void OnClick(AnimatedImage<T> image);

        public OnClick OnClickEvent;

        /// <summary>
        /// Written by SetState and by the loop's NextStep handling; read by the background loop.
        /// </summary>
        T ActualState;

        private bool StopAnimating;

        private object p;

        Button MainButton;
        /// <summary>
        /// The image and the button share the grid cell and are both scaled 1.5, so the transparent
        /// button takes taps over the picture. Subscribing the empty onClick handler keeps
        /// OnClickEvent non-null when the Clicked lambda invokes it.
        /// </summary>
        public AnimatedImage(List<AnimationModel<T>> animations, T idleState)
        {
            this.ActualState = idleState;
            Animations = animations;
            this.Animate();

            MainImage = new ImageRenderer();
            MainImage.Margin = new Thickness(0, 0, 0, 0);
            MainButton = new Button();
            MainButton.Margin = new Thickness(0, 0, 0, 0);
            MainImage.Scale = 1.5;
            MainButton.Scale = 1.5;
            this.Children.Add(MainImage);
            MainButton.Clicked += (sender, e) => OnClickEvent(this);
            MainButton.BackgroundColor = Color.Transparent;
            this.Children.Add(MainButton);
            this.OnClickEvent += onClick;
        }

        public AnimatedImage(object p)
        {
            this.p = p;
        }

        void onClick(AnimatedImage<T> image)
        {
        }

        private void Animate()
        {
            var stop = StopAnimating;
            var myState = ActualState;
            // The first model with an equal State wins, so a repeated state later in the list is
            // never played.
            var animation = Animations.FirstOrDefault(w => w.State.Equals(myState));
            Task.Run(() =>
            {
                while (!stop)
                {
                    if (!myState.Equals(ActualState))
                    {
                        stop = true;
                        this.Animate();
                        return;
                    }
                    foreach (var image in animation.Images)
                    {
                        if (stop)
                            break;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            MainImage.EmbeddedImage = image;
                        });
                        // Uses the model's own time, or the 300 ms global default when TimeToFrame
                        // is null; for example, 16 frames at 25 ms make one 400 ms cycle.
                        Thread.Sleep(animation.TimeToFrame ?? AnimationModel<T>.GlobalTimeToFrame);
                    }
                    if (!myState.Equals(ActualState))
                    {
                        stop = true;
                        this.Animate();
                        return;
                    }
                    if (StopAnimating == true)
                    {
                        stop = StopAnimating;
                        return;
                    }
                    // A model with NextStep switches to that state after one full cycle; without
                    // one, the same frames repeat.
                    if (animation.NextStep != null && !stop)
                    {
                        ActualState = animation.NextStep.Value;
                        stop = true;
                        this.Animate();
                    }
                }
            });

        }

        /// <summary>
        /// The new state is picked up only when the current cycle ends, so with 16 frames at 25 ms
        /// it may wait up to about 400 ms.
        /// </summary>
        public void SetState(T state)
        {
            ActualState = state;
        }
        /// <summary>
        /// Like SetState, this is seen only after the current cycle finishes, so the last played
        /// frame stays shown.
        /// </summary>
        public void Stop()
        {
            this.StopAnimating = true;
        }
    }
}
