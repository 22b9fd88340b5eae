using System;
using Pelsara.Framework.TweakPanel;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.General;
using Pelsara.MTF.Player;
using UnityEngine;

namespace Pelsara.MTF.Sessions
{
	/// <summary>
	/// Represents one game session, in other words, the time between when the game is visibly loaded,
	/// and the player closes the app.
	/// 
	/// It can also represent the *total* time the app is running in the background which can add up to 
	/// more than a few visible game sessions. (They say game sessions are short ...)
	///
	/// In any case, this class is responsible for setting up the game after the load screen is close,
	/// and do other operations
	/// </summary>
	[TweakableClass("General")]
	[DependsOn ( typeof (IWindowService))]
	[DependsOn ( typeof (PlayerData))]
    [DependsOn(typeof(ActiveTamagotchi))]
	public class Session : SingletonBehaviour <Session> 
	{
		static Events.Event onSessionStartEvent = new Events.Event ();
		/// <summary>
		/// A subscriber added after the session has started is called at once and also stays
		/// subscribed for later restarts.
		/// </summary>
		public static event Action OnStartEvent
		{
			add
			{ 
				if (IsSessionStarted)
				{
					value ();
				}

				onSessionStartEvent += value;
			}
			remove
			{
				onSessionStartEvent -= value;
			}
		}

		/// <summary>
		/// Time in seconds spent in the background before resume counts as a new session. 600 means
		/// 10 minutes.
		/// </summary>
		[SerializeField]
		float newSessionTimeout = 600;

		bool isSessionStarted;

		/// <summary>
		/// Indicates whether the current session has been started or not.
		/// </summary>
		public static bool IsSessionStarted
		{ get { return Instance != null && Instance.isSessionStarted; } }

		protected override void Awake()
		{
			base.Awake ();

			WaitForDependencies (this.WaitForSession);

			// Set before any pause, so a resume without an earlier pause measures from startup.
			pauseTime = DateTime.UtcNow; // Make sure initial session start time refers to the start of this session
		}


		/// <summary>
		/// The session waits for the declared dependencies, then for the splash screen closing.
		/// </summary>
		void WaitForSession ()
		{
			Events.Core.OnSplashScreenClosing.Subscribe (this.StartSession);
		}
		
		void StartSession()
		{
            Debug.LogWarning("Session started");
			
			isSessionStarted = true;

			PlayerData.Instance.StartNewPlaySession();

			onSessionStartEvent.Dispatch ();
		}

		DateTime pauseTime;
		
		void OnApplicationPause(bool pauseStatus)
		{
			if (pauseStatus)
			{
				pauseTime = DateTime.UtcNow;
			}
			else
			{
				// For example, paused at 12:00:00 and resumed at 12:10:01 is 601 seconds, which is
				// over 600, so a new play session starts.
				if ((DateTime.UtcNow - pauseTime).TotalSeconds > newSessionTimeout)
				{
					StartSession ();
				}
			}
		}

		/// <summary>
		/// Debug action that lets a 5-second background gap restart the session.
		/// </summary>
		[TweakAction]
		void SetSessionTimeTo5Seconds()
		{
			newSessionTimeout = 5;
		}
	}
}
