/*
 * The app data that DataManager serializes to JSON as a whole and restores at load.
 */
namespace WarriorSmasher
{
    using System.Collections.Generic;

    public class ModelToSave
    {
        public List<Message> Messages { get; set; } = new List<Message>();
        public bool IsAppRated = false;
        public int BestScores = 0;
        public bool IsFirstOpen = true;

        public class Message
        {
            public string MessageId { get; set; }
            /// <summary>
            /// Set by MessageInterpreter once a message has been handled, so it is not processed
            /// again.
            /// </summary>
            public bool Reworked { get; set; }
            public Dictionary<string,string> Data;
        }
    }
}
