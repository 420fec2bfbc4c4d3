/*
 * Describes one animation: the state it belongs to, its ordered frame names, an optional per-frame
 * delay and an optional state to move to once a cycle ends. The setters return the same instance
 * so calls can be chained.
 */
namespace WarriorSmasher.Controls
{
    using System.Collections.Generic;
    using System.Linq;

    public class AnimationModel<T> where T : struct
    {
        /// <summary>
        /// Delay in milliseconds, used for any model whose TimeToFrame is null.
        /// </summary>
        public static int GlobalTimeToFrame { get; set; } = 300;
        public AnimationModel(T state, params string[] images)
        {
            State = state;
            Images = images.ToList();
        }

        public AnimationModel<T> SetNextStep(T nextStep)
        {
            NextStep = nextStep;
            return this;
        }
        public AnimationModel<T> SetTime(int time)
        {
            TimeToFrame = time;
            return this;
        }

        public T State { get; set; }

        /// <summary>
        /// Null means the animation repeats instead of handing over to another state.
        /// </summary>
        public T? NextStep { get; set; }

        public List<string> Images { get; set; }

        public int? TimeToFrame { get; set; }
    }
}
