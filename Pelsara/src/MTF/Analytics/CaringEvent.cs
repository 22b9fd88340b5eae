/*
 * Reports a "caring" event naming one care action together with the value before and after it,
 * both passed through as floats.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class CaringEvent : AnalyticsEvent
    {
        
        public enum ActionName
        {
            petting,
            collect_poo,
            pooping,
            bathing_soap,
            bathing_shower,
            sleeping,
            eating,
        }

        public CaringEvent(
            ActionName actionName,
            float lastValue,
            float newValue
        ) : base("caring")
        {
            AddParam("actionName", actionName);
            // No difference is computed here; a change from 0.4 to 0.9 arrives as the two raw
            // values rather than as 0.5.
            AddParam("lastValue", lastValue);            
            AddParam("newValue", newValue);
        }

        public static void Send(
            ActionName actionName,
            float lastValue,
            float newValue
        ) {
            CaringEvent caring = new CaringEvent(
                actionName,
                lastValue,
                newValue
            );
            caring.SendInternal();
        }
    }
}
