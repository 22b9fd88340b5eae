/*
 * Binds a hiding tamagotchi into a timeline sequence. Setup moves it under this controller at
 * local origin and gives its tamagotchi object to the TamagotchiInSequence binder, and
 * ClearInternal puts it back under the parent it had before.
 */
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Locations;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Timelines;
using UnityEngine;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
	public class HiddenTamagotchiSequenceController : SequenceController<HidingTamagotchiBehaviour>
	{
		private HidingTamagotchiBehaviour hidingTamagotchiBehaviour;

		private Transform parentBeforeSetup;

        protected override void TestInternal()
        {
			this.GetBinderByType<TamagotchiInSequence>().EditorMainTamagotchiGO.transform.SetParent(this.transform, false);
        }

        public override void Setup(HidingTamagotchiBehaviour hidingTamagotchiBehaviour)
        {
			this.hidingTamagotchiBehaviour = hidingTamagotchiBehaviour;

			// Remembered so that ClearInternal can return the tamagotchi to its earlier parent.
			this.parentBeforeSetup = this.hidingTamagotchiBehaviour.transform.parent;

			this.hidingTamagotchiBehaviour.transform.SetParent(this.transform); 
			// Zeroes the local transform so the tamagotchi sits exactly at the controller's origin
			// during the sequence.
			this.hidingTamagotchiBehaviour.transform.ResetLocal();

            this.GetBinderByType<TamagotchiInSequence>().Setup(this.hidingTamagotchiBehaviour.TamagotchiBehaviour.gameObject);
		}

        protected override void ClearInternal()
        {
            // The null check makes a second clear, or a clear without a prior Setup, do nothing.
            if (this.hidingTamagotchiBehaviour != null)
            {
				this.hidingTamagotchiBehaviour.transform.SetParent(this.parentBeforeSetup);
				this.hidingTamagotchiBehaviour = null;
				this.parentBeforeSetup = null;
            }
        }
	}
}
