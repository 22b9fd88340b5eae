/*
 * Wraps the game-activities provider's login, achievements and leaderboard overlays, and registers
 * itself in the service locator under both its own type and the base service type. A PlayerPrefs
 * flag decides whether login is tried automatically at startup. A successful login turns that flag
 * on. A failed login turns it off, and so does coming back from an overlay while logged out.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.GameActivities;
using Pelsara.Framework.Services;
using Pelsara.Framework.TweakPanel;
using UnityEngine;

namespace Pelsara.MTF.GameActivities
{
	[TweakableClass("General")]
	[ServiceInterface]
	public class TamagotchiGameActivitiesService : GameActivitiesService
	{
		private const string ALLOW_AUTO_LOGIN_KEY = "TamagotchiGameActivitiesService.AllowAutoLogin";

		[TweakableField(TweakFlag.ReadOnly)]
		public bool IsLoggedIn => Provider.IsLoggedIn;

		/// <summary>
		/// Defaults to 1 when the key has never been written, so a first launch tries to log in
		/// automatically.
		/// </summary>
		public bool AllowAutoLogin => PlayerPrefs.GetInt(ALLOW_AUTO_LOGIN_KEY, 1) == 1;
		
		private bool showingGPGSOverlay;

		protected override void Awake()
		{
			base.Awake();
			
			ServiceLocator.Instance.RegisterInstance<TamagotchiGameActivitiesService>(this);
			ServiceLocator.Instance.RegisterInstance<GameActivitiesService>(this);

			if (AllowAutoLogin)
			{
				Provider.Login(OnLoggedIn);
			}
		}

		private void OnLoggedIn(bool loginResult)
		{
			PlayerPrefs.SetInt(ALLOW_AUTO_LOGIN_KEY, loginResult ? 1 : 0);
		}

		private void OnDestroy()
		{
			ServiceLocator.Instance.Remove<GameActivitiesService>();
			ServiceLocator.Instance.Remove<TamagotchiGameActivitiesService>();
		}

		[TweakAction]
		private void Login()
		{
			Provider.Login(null);
		}

		[TweakAction]
		public void TryToShowAchievements()
		{
			if (!IsLoggedIn)
			{
				// When logged out, this logs in first and calls itself again only if the login
				// succeeds; a failed login drops the request.
				Provider.Login(loggedIn => { if(loggedIn) TryToShowAchievements(); });
				return;
			}

			showingGPGSOverlay = true;
			Provider.ShowAchievements();
		}
		
		[TweakAction]
		public void TryToShowLeaderboard(string leaderboardID = "")
		{
			if (!IsLoggedIn)
			{
				Provider.Login(loggedIn => { if(loggedIn) TryToShowLeaderboard(leaderboardID); });
				return;
			}

			showingGPGSOverlay = true;
			Provider.ShowLeaderboard(leaderboardID);
		}

		private void OnApplicationPause(bool paused)
		{
			// Acts only on resuming after one of the overlays was opened; being logged out at that
			// point disables auto-login for later launches.
			if (!paused && showingGPGSOverlay)
			{
				showingGPGSOverlay = false;
				if (!Provider.IsLoggedIn)
				{
					PlayerPrefs.SetInt(ALLOW_AUTO_LOGIN_KEY, 0);
				}
			}
		}
	}
}
