/*
 * Reports an "evolution" event naming the character the pet became and its step, both as strings
 * passed straight through.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class EvolutionEvent : AnalyticsEvent
    {

        public EvolutionEvent(
            string newCharacterID,
            string newCharacterStep
        ) : base("evolution")
        {
            AddParam("newCharacterID", newCharacterID);
            // newCharacterStep is a string, not a number, so no ordering or range check happens
            // here.
            AddParam("newCharacterStep", newCharacterStep);
        }

        public static void Send(
            string newCharacterID,
            string newCharacterStep
        ) {
            EvolutionEvent evolution = new EvolutionEvent(
                newCharacterID,
                newCharacterStep
            );
            evolution.SendInternal();
        }
    }
}
