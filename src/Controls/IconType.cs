/*
 * Chooses which of the two icon fonts an IconControl draws with.
 */
namespace WarriorSmasher.Controls
{
    public enum IconType
    {
        Solid,
        Regular,
    }
}
