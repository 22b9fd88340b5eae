/*
 * Reports a "uiInteraction" event describing a move from a source UI element to a target, each
 * with an optional sub-element and an index, plus the UI name, action, type and a free-gift flag.
 * DebugID reads the source and target keys back to build a readable identifier.
 */
using UnityEngine;

namespace Pelsara.MTF.Analytics
{
    public class UiInteractionEvent : AnalyticsEvent
    {

        public override string DebugID {
            get {
                // The casts assume the stored values are strings, as the constructor adds them,
                // and the key strings must match those used in the constructor.
                string source = (string)parameters.AsDictionary()["source"];
                string subSource = (string) parameters.AsDictionary()["subSource"];
                // Sub-parts are appended only when non-empty: source "shop" with subSource "food"
                // gives "shop/food", while a null or empty subSource leaves just "shop".
                if(!string.IsNullOrEmpty(subSource)) {
                    source = source + "/" + subSource;
                }
                string target = (string)parameters.AsDictionary()["target"];
                string subTarget = (string) parameters.AsDictionary()["subTarget"];
                if(!string.IsNullOrEmpty(subTarget)) {
                    target = target + "/" + subTarget;
                }
                // For example, source "shop/food" and target "home" yield Name followed by
                // "-shop/food-home".
                return Name + "-" + source + "-" + target;
            }
        }

        public UiInteractionEvent(
            string source,
            string subSource,
            int sourceIndex,
            string target,
            string subTarget,
            int targetIndex,
            string uIName,
            string uIAction,
            string uIType,
            bool freeGiftAvailable
        ) : base("uiInteraction") {
            AddParam("source", source);
            AddParam("subSource", subSource);
            AddParam("sourceIndex", sourceIndex);
            AddParam("target", target);
            AddParam("subTarget", subTarget);
            AddParam("targetIndex", targetIndex);
            // These three keys begin with "UI" in capitals, unlike the uIName-style parameter
            // names.
            AddParam("UIName", uIName);
            AddParam("UIAction", uIAction);
            AddParam("UIType", uIType);
            AddParam("freeGiftAvailable", freeGiftAvailable);
        }

        public static void Send(
            string source,
            string subSource,
            int sourceIndex,
            string target,
            string subTarget,
            int targetIndex,
            string uIName,
            string uIAction,
            string uIType,
            bool freeGiftAvailable
        ) {
            UiInteractionEvent uiInteraction = new UiInteractionEvent(
                source,
                subSource,
                sourceIndex,
                target,
                subTarget,
                targetIndex,
                uIName,
                uIAction,
                uIType,
                freeGiftAvailable
            );
            uiInteraction.SendInternal();
        }
    }
}
