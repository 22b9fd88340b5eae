using System.Collections.Generic;

namespace Pelsara.MTF.GameStateMachines
{
    /// <summary>
    /// A state the game is in while at least one owner holds it; the game state machine is busy while
    /// any state is held. Initialization is held from the start until the splash screen ends it.
    /// </summary>
    public class GameState
    {
        // Declared before the states, which add themselves to it as they are made.
        internal static readonly List<GameState> All = new List<GameState>();

        public static readonly GameState Initialization = new GameState("Initialization", true);
        public static readonly GameState InSequence = new GameState("InSequence");
        public static readonly GameState Tutorial = new GameState("Tutorial");
        public static readonly GameState LoadingEnvironment = new GameState("LoadingEnvironment");
        public static readonly GameState LoadingWindow = new GameState("LoadingWindow");

        private readonly HashSet<object> owners = new HashSet<object>();

        private GameState(string name, bool heldFromStart = false)
        {
            Name = name;
            if (heldFromStart)
            {
                owners.Add(null);
            }

            All.Add(this);
        }

        public string Name { get; }

        public bool IsInState => owners.Count > 0;

        public void Activate(object owner)
        {
            owners.Add(owner);
        }

        /// <summary>
        /// Releases the owner's hold; when no state is held any more, queued sequences run.
        /// </summary>
        public void Deactivate(object owner)
        {
            if (owners.Remove(owner) && !IsInState)
            {
                GameStateMachine.Instance.RunQueuedSequences();
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
