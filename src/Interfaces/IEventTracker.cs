namespace WarriorSmasher.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Analytics service that the platform project registers with DependencyService.
    /// </summary>
    public interface IEventTracker
    {
        void SendEvent(string eventName);

        void SendEvent(string eventName, Dictionary<string, string> parameters);
    }
}
