namespace WarriorSmasher.Interfaces
{
    /// <summary>
    /// Sound player that the platform project registers with DependencyService.
    /// </summary>
    public interface IAudio
    {
        void Play(string soundName, bool loop = false);
    }
}
