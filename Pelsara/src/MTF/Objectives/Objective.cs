using System;
using Pelsara.Framework.ResourceAssets.Loading;
using Pelsara.Localizations;
using Pelsara.MTF.UI.AlertIcons;
using UnityEngine;

namespace Pelsara.MTF.Objectives
{
	/// <summary>
	/// A goal counted from game events. It listens once made from its record, or once loaded, until Release, and
	/// reports each step of progress. A complete objective raises an alert until it is seen.
	/// </summary>
	[Serializable]
	public abstract class Objective : IAlertSource, ISerializationCallbackReceiver
	{
		[SerializeField]
		private string descriptionKey;
		[SerializeField]
		private bool isSeenCompleted;
		[NonSerialized]
		private bool isListening;

		public event Action<Objective> OnProgressEvent;
		public event Action<ShowAlertInfo> ShowAlertEvent;

		/// <summary>
		/// The record may be null for a kind that keeps every value itself.
		/// </summary>
		protected Objective(ObjectiveRecord record)
		{
			if (record != null)
				descriptionKey = record.DescriptionKey;
		}

		public abstract int CurrentCount { get; }
		public abstract int RequiredCount { get; }

		public bool IsComplete { get { return CurrentCount >= RequiredCount; } }

		/// <summary>
		/// From 0 to 1: 3 of 4 gives 0.75.
		/// </summary>
		public float Progress { get { return RequiredCount <= 0 ? 1f : Mathf.Clamp01((float)CurrentCount / RequiredCount); } }

		/// <summary>
		/// The record's description with the required count filled in.
		/// </summary>
		public virtual string Description { get { return ((LocalizationKey)descriptionKey).FormatLocalized(RequiredCount); } }

		public virtual ILoadableTexture GUITexture { get { return null; } }

		public virtual string AnalyticsName { get { return GetType().Name + "-" + RequiredCount; } }

		public bool HasAlert { get { return IsComplete && !isSeenCompleted; } }

		public void ReportAlertSeen()
		{
			if (!HasAlert)
				return;

			isSeenCompleted = true;
			ShowAlertEvent?.Invoke(new ShowAlertInfo(this, false));
		}

		public void CheatCompletion()
		{
			CheatComplete();
			ReportProgress();
		}

		/// <summary>
		/// Starts counting game events; a second call changes nothing.
		/// </summary>
		public void StartListening()
		{
			if (isListening)
				return;

			SubscribeToEvents();
			isListening = true;
		}

		/// <summary>
		/// Stops counting game events.
		/// </summary>
		public void Release()
		{
			if (!isListening)
				return;

			UnsubscribeFromEvents();
			isListening = false;
		}

		protected abstract void SubscribeToEvents();
		protected abstract void UnsubscribeFromEvents();
		protected abstract void CheatComplete();

		protected void ReportProgress()
		{
			if (OnProgressEvent != null)
				OnProgressEvent(this);
		}

		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
			// The fields are saved as they are.
		}

		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			StartListening();
		}
	}
}
