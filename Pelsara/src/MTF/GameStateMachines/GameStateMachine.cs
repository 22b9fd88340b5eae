using System;
using System.Collections.Generic;
using System.Linq;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.General;
using Pelsara.MTF.Tools;
using UnityEngine;

namespace Pelsara.MTF.GameStateMachines
{
    /// <summary>
    /// Busy while any GameState is held. Sequences enqueued while busy run one by one once no state is
    /// held; a sequence that takes a state holds back the ones after it.
    /// </summary>
    public class GameStateMachine : Singleton<GameStateMachine>
    {
        private readonly List<KeyValuePair<Action, WindowID>> queue = new List<KeyValuePair<Action, WindowID>>();

        public bool IsBusy
        {
            get
            {
                var held = GameState.All.Where(state => state.IsInState).ToList();
                if (held.Count > 0 && DevelopmentSettings.LogReasonWhenGameStateBusy)
                {
                    Debug.Log("Game state busy: " + string.Join(", ", held));
                }

                return held.Count > 0;
            }
        }

        public void EnqueueSequence(Action sequence, WindowID windowID = null)
        {
            queue.Add(new KeyValuePair<Action, WindowID>(sequence, windowID));
            RunQueuedSequences();
        }

        public bool HasWindowQueued(WindowID windowID)
        {
            return queue.Any(entry => entry.Value == windowID);
        }

        internal void RunQueuedSequences()
        {
            while (queue.Count > 0 && !IsBusy)
            {
                var sequence = queue[0].Key;
                queue.RemoveAt(0);
                sequence();
            }
        }
    }
}
