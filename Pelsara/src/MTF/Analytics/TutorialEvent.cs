/*
 * Base class for the first-run tutorial events. The constructor stores the step number, level,
 * step name, completion and UI type under fixed keys, and DebugID reads two of those keys back.
 * The subclasses fix every value except completion.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class TutorialEvent : AnalyticsEvent
    {
        public enum UIType
        {
            click,
            flag

        }

        /// <summary>
        /// Joins Name, stepLevel and stepName with hyphens; the lookups depend on the keys added in
        /// the constructor, so renaming either key there breaks this getter.
        /// </summary>
        public override string DebugID {
            get {
                return Name + "-"
                    + parameters.AsDictionary()["stepLevel"] + "-"
                    + parameters.AsDictionary()["stepName"]
                ;
            }
        }

        public TutorialEvent(
            int id,
            AnalyticsFTUEStepLevel level,
            AnalyticsFTUEStepName step,
            int stepCompletion,
            UIType ui
        ) : base("tutorial") {
            AddParam("step", id);
            AddParam("stepLevel", level);
            AddParam("stepName", step);
            AddParam("stepCompletion", stepCompletion);
            AddParam("UIType", ui);
        }

        /// <summary>
        /// Unlike the subclass Send methods, this one takes stepCompletion as an integer already
        /// rather than as a fraction.
        /// </summary>
        public static void Send(
            int step,
            AnalyticsFTUEStepLevel stepLevel,
            AnalyticsFTUEStepName stepName,
            int stepCompletion,
            UIType uIType
        ) {
            TutorialEvent tutorial = new TutorialEvent(
                step,
                stepLevel,
                stepName,
                stepCompletion,
                uIType
            );
            tutorial.SendInternal();
        }
    }
}
