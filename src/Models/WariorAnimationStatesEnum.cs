/*
 * States that select which frames an AnimatedImage plays for a warrior.
 */
namespace WarriorSmasher.Models
{
    public enum WariorAnimationStatesEnum
    {
        Idle,
        Walk,
        Attack,
        Die,
    }
}
