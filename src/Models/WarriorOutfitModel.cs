/*
 * Builds the four state animations for one outfit from resource names of the form
 * Characters.{name}.{state}.{n}.png. For "hero_2", the first idle frame is
 * Characters.hero_2.idle.1.png. These strings are what AnimatedImage assigns to
 * ImageRenderer.EmbeddedImage, so the name must match the folder segment of the bundled frames. No
 * model sets NextStep, so in AnimatedImage each animation repeats until SetState or Stop is
 * called. Each state appears once, which matters because AnimatedImage plays only the first model
 * matching a state.
 */
namespace WarriorSmasher.Models
{
    using System.Collections.Generic;
    using WarriorSmasher.Controls;

    public class WarriorOutfitModel
    {
        public string Name { get; set; }
        public List<AnimationModel<WariorAnimationStatesEnum>> Animations { get; set; }

        public WarriorOutfitModel(string name)
        {
            Name = name;
            Animations = new List<AnimationModel<WariorAnimationStatesEnum>>();
            // Idle frames are listed 1 to 16 in playback order; 16 frames at 25 ms give one 400 ms
            // cycle.
            Animations.Add(new AnimationModel<WariorAnimationStatesEnum>(WariorAnimationStatesEnum.Idle,
                                                                            "Characters." + name + ".idle.1.png",
                                                                            "Characters." + name + ".idle.2.png",
                                                                            "Characters." + name + ".idle.3.png",
                                                                            "Characters." + name + ".idle.4.png",
                                                                            "Characters." + name + ".idle.5.png",
                                                                            "Characters." + name + ".idle.6.png",
                                                                            "Characters." + name + ".idle.7.png",
                                                                            "Characters." + name + ".idle.8.png",
                                                                            "Characters." + name + ".idle.9.png",
                                                                            "Characters." + name + ".idle.10.png",
                                                                            "Characters." + name + ".idle.11.png",
                                                                            "Characters." + name + ".idle.12.png",
                                                                            "Characters." + name + ".idle.13.png",
                                                                            "Characters." + name + ".idle.14.png",
                                                                            "Characters." + name + ".idle.15.png",
                                                                            "Characters." + name + ".idle.16.png"
                                                                            ).SetTime(25));

            // Walk uses the same frame count and timing as idle, 16 frames at 25 ms, or 400 ms per
            // cycle.
            Animations.Add(new AnimationModel<WariorAnimationStatesEnum>(WariorAnimationStatesEnum.Walk,
                                                                            "Characters." + name + ".walk.1.png",
                                                                            "Characters." + name + ".walk.2.png",
                                                                            "Characters." + name + ".walk.3.png",
                                                                            "Characters." + name + ".walk.4.png",
                                                                            "Characters." + name + ".walk.5.png",
                                                                            "Characters." + name + ".walk.6.png",
                                                                            "Characters." + name + ".walk.7.png",
                                                                            "Characters." + name + ".walk.8.png",
                                                                            "Characters." + name + ".walk.9.png",
                                                                            "Characters." + name + ".walk.10.png",
                                                                            "Characters." + name + ".walk.11.png",
                                                                            "Characters." + name + ".walk.12.png",
                                                                            "Characters." + name + ".walk.13.png",
                                                                            "Characters." + name + ".walk.14.png",
                                                                            "Characters." + name + ".walk.15.png",
                                                                            "Characters." + name + ".walk.16.png"
                                                                            ).SetTime(25));

            // Attack has 12 frames at 50 ms, so one cycle lasts 600 ms. A state change requested
            // mid-swing waits until the twelfth frame has shown.
            Animations.Add(new AnimationModel<WariorAnimationStatesEnum>(WariorAnimationStatesEnum.Attack,
                                                                            "Characters." + name + ".attack.1.png",
                                                                            "Characters." + name + ".attack.2.png",
                                                                            "Characters." + name + ".attack.3.png",
                                                                            "Characters." + name + ".attack.4.png",
                                                                            "Characters." + name + ".attack.5.png",
                                                                            "Characters." + name + ".attack.6.png",
                                                                            "Characters." + name + ".attack.7.png",
                                                                            "Characters." + name + ".attack.8.png",
                                                                            "Characters." + name + ".attack.9.png",
                                                                            "Characters." + name + ".attack.10.png",
                                                                            "Characters." + name + ".attack.11.png",
                                                                            "Characters." + name + ".attack.12.png"
                                                                            ).SetTime(50));

            // Die also loops here, at 12 frames of 50 ms. Holding on a final pose needs Stop,
            // which is read only after the cycle ends.
            Animations.Add(new AnimationModel<WariorAnimationStatesEnum>(WariorAnimationStatesEnum.Die,
                                                                            "Characters." + name + ".die.1.png",
                                                                            "Characters." + name + ".die.2.png",
                                                                            "Characters." + name + ".die.3.png",
                                                                            "Characters." + name + ".die.4.png",
                                                                            "Characters." + name + ".die.5.png",
                                                                            "Characters." + name + ".die.6.png",
                                                                            "Characters." + name + ".die.7.png",
                                                                            "Characters." + name + ".die.8.png",
                                                                            "Characters." + name + ".die.9.png",
                                                                            "Characters." + name + ".die.10.png",
                                                                            "Characters." + name + ".die.11.png",
                                                                            "Characters." + name + ".die.12.png"
                                                                            ).SetTime(50));
        }
    }
}
