/*
 * Binds a given gift's Animator to one Timeline track of the PlayableDirector on the same object.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Pelsara.MTF.Gameplay.Tamatown.Christmas2018
{
	[RequireComponent(typeof(PlayableDirector))]
	public class ChristmasGift2018TrackBinder : MonoBehaviour
	{
		[UnityEngine.Serialization.FormerlySerializedAs("activationTrack")]
		[SerializeField]
		private TrackAsset animationTrack;

		private PlayableDirector playableDirector;

		private void Awake()
		{
			playableDirector = GetComponent<PlayableDirector>();
		}

		/// <summary>
		/// Needs Awake to have run first, because playableDirector is only set there.
		/// </summary>
		public void BindGiftToTrack(Animator giftToBind)
		{
			playableDirector.SetGenericBinding(animationTrack, giftToBind);
		}
	}
}
