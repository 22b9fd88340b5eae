/*
 * Gives the rest of the program one static place to reach 30 shared game services, from ads and
 * audio to the store and window handling. Each public property on Services is a read-only
 * pass-through: its getter reads the same-named field in the nested References class and returns
 * that field's Reference value. References holds the actual ServiceReference or
 * VolatileServiceReference handles as public static fields. Those handles can therefore be
 * reassigned from anywhere while callers keep using the unchanged property names. Nothing is
 * cached in between, so every property read goes back to its field.
 */
using Pelsara.Framework.Core.ServiceLocator;
using Pelsara.Framework.Social.Facebook;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Activities.Sleeping;
using Pelsara.MTF.Gameplay.Gifts;
using Pelsara.MTF.Analytics;
using Pelsara.MTF.Ads;
using Pelsara.MTF.AR;
using Pelsara.MTF.AssetBundles;
using Pelsara.MTF.Audio;
using Pelsara.MTF.Camera;
using Pelsara.MTF.Environments;
using Pelsara.MTF.GameActivities;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Evolution;
using Pelsara.MTF.Gameplay.Photos;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Gameplay.Tamatown;
using Pelsara.MTF.Store;
using Pelsara.MTF.Notifications;
using Pelsara.MTF.Onboarding;
using Pelsara.MTF.Player;
using Pelsara.MTF.Player.Cloud;
using Pelsara.MTF.UI.Floaters;
using Pelsara.MTF.UI.Startup;
using Pelsara.MTF;

namespace Pelsara.Framework.Services
{
	/// <summary>
	/// Service provides static access to services.
	/// </summary>
	public static class Services
	{
		/// <summary>
		/// The References. qualifier is required. An unqualified SleepingService inside this class
		/// would name this property itself, so the getter would call itself until the stack
		/// overflows. The same holds for every property below, since each shares its name with its
		/// field.
		/// </summary>
		public static SleepingService SleepingService { get { return References.SleepingService.Reference; } }
		public static AdsService AdsService { get { return References.AdsService.Reference; } }
		public static AnalyticsService AnalyticsService { get { return References.AnalyticsService.Reference; } }
		public static ARService ARService { get { return References.ARService.Reference; } }
		/// <summary>
		/// PlaneAnchorService reads a VolatileServiceReference rather than a ServiceReference, as
		/// do the two Tamatown entries below. The property looks identical to callers, so the
		/// difference shows only in the field declarations.
		/// </summary>
		public static PlaneAnchorService PlaneAnchorService { get { return References.PlaneAnchorService.Reference; } }
		public static AssetBundleService AssetBundleService { get { return References.AssetBundleService.Reference; } }
		/// <summary>
		/// Property names follow the field, not the returned type: AudioService hands back a
		/// TamagotchiAudioManager, so search by type as well as by name when looking for its uses.
		/// </summary>
		public static TamagotchiAudioManager AudioService { get { return References.AudioService.Reference; } }
		public static CameraController CameraController { get { return References.CameraController.Reference; } }
		public static EnvironmentService EnvironmentService { get { return References.EnvironmentService.Reference; } }
		public static TamagotchiGameActivitiesService TamagotchiGameActivitiesService { get { return References.TamagotchiGameActivitiesService.Reference; } }
		public static ActiveTamagotchi ActiveTamagotchi { get { return References.ActiveTamagotchi.Reference; } }
		/// <summary>
		/// Exposed through the ICareerPathService interface rather than a concrete class, so
		/// callers see only the members that interface declares. DailyChallengeService,
		/// FacebookService and WindowService follow the same pattern.
		/// </summary>
		public static ICareerPathService CareerPathService { get { return References.CareerPathService.Reference; } }
		public static InterruptingWindowScheduler InterruptingWindowScheduler { get { return References.InterruptingWindowScheduler.Reference; } }
		public static GiftsService GiftsService { get { return References.GiftsService.Reference; } }
		public static PhotoSharingService PhotoSharingService { get { return References.PhotoSharingService.Reference; } }
		public static TamatownTamagotchiService TamatownTamagotchiService { get { return References.TamatownTamagotchiService.Reference; } }
		public static TamatownThoughtsService TamatownThoughtsService { get { return References.TamatownThoughtsService.Reference; } }
		public static TakePhotoService TakePhotoService { get { return References.TakePhotoService.Reference; } }
		public static TamatownMemorableMomentService TamatownMemorableMomentService { get { return References.TamatownMemorableMomentService.Reference; } }
		public static NotificationService NotificationService { get { return References.NotificationService.Reference; } }
		public static OnboardingService OnboardingService { get { return References.OnboardingService.Reference; } }
		/// <summary>
		/// Another name mismatch: the CloudSavingService property and field return a
		/// TamagotchiCloudService.
		/// </summary>
		public static TamagotchiCloudService CloudSavingService { get { return References.CloudSavingService.Reference; } }
		public static IDailyChallengeService DailyChallengeService { get { return References.DailyChallengeService.Reference; } }
		public static PlayerData PlayerData { get { return References.PlayerData.Reference; } }
		public static SaveFileService SaveFileService { get { return References.SaveFileService.Reference; } }
		public static IFacebookService FacebookService { get { return References.FacebookService.Reference; } }
		public static StoreService StoreService { get { return References.StoreService.Reference; } }
		public static FloaterService FloaterService { get { return References.FloaterService.Reference; } }
		public static SessionStartPopupsService SessionStartPopupsService { get { return References.SessionStartPopupsService.Reference; } }
		/// <summary>
		/// Adding a service takes two edits: a property here and a field of the same name in
		/// References. A property whose field is missing will not compile.
		/// </summary>
		public static IWindowService WindowService { get { return References.WindowService.Reference; } }

		/// <summary>
		/// Holds one handle per service, 30 in all, matching the 30 properties above one to one.
		/// The class is nested and public, so code outside can reach and assign these fields
		/// directly.
		/// </summary>
		public static class References
		{
			/// <summary>
			/// The explicit default(...) initializer gives the same value the field would get with
			/// no initializer, so it sets no service. Nothing in this class assigns these fields
			/// afterwards, so any other value comes from an assignment elsewhere.
			/// </summary>
			public static ServiceReference<SleepingService> SleepingService = default(ServiceReference<SleepingService>);
			public static ServiceReference<AdsService> AdsService = default(ServiceReference<AdsService>);
			public static ServiceReference<AnalyticsService> AnalyticsService = default(ServiceReference<AnalyticsService>);
			public static ServiceReference<ARService> ARService = default(ServiceReference<ARService>);
			/// <summary>
			/// One of three VolatileServiceReference fields, with TamatownTamagotchiService and
			/// TamatownThoughtsService; the other 27 use ServiceReference. Changing the wrapper
			/// type here needs no change to the property, as long as the new type still exposes a
			/// Reference member of the service type.
			/// </summary>
			public static VolatileServiceReference<PlaneAnchorService> PlaneAnchorService = default(VolatileServiceReference<PlaneAnchorService>);
			public static ServiceReference<AssetBundleService> AssetBundleService = default(ServiceReference<AssetBundleService>);
			public static ServiceReference<TamagotchiAudioManager> AudioService = default(ServiceReference<TamagotchiAudioManager>);
			public static ServiceReference<CameraController> CameraController = default(ServiceReference<CameraController>);
			public static ServiceReference<EnvironmentService> EnvironmentService = default(ServiceReference<EnvironmentService>);
			public static ServiceReference<TamagotchiGameActivitiesService> TamagotchiGameActivitiesService = default(ServiceReference<TamagotchiGameActivitiesService>);
			public static ServiceReference<ActiveTamagotchi> ActiveTamagotchi = default(ServiceReference<ActiveTamagotchi>);
			public static ServiceReference<ICareerPathService> CareerPathService = default(ServiceReference<ICareerPathService>);
			public static ServiceReference<InterruptingWindowScheduler> InterruptingWindowScheduler = default(ServiceReference<InterruptingWindowScheduler>);
			public static ServiceReference<GiftsService> GiftsService = default(ServiceReference<GiftsService>);
			public static ServiceReference<PhotoSharingService> PhotoSharingService = default(ServiceReference<PhotoSharingService>);
			public static VolatileServiceReference<TamatownTamagotchiService> TamatownTamagotchiService = default(VolatileServiceReference<TamatownTamagotchiService>);
			public static VolatileServiceReference<TamatownThoughtsService> TamatownThoughtsService = default(VolatileServiceReference<TamatownThoughtsService>);
			public static ServiceReference<TakePhotoService> TakePhotoService = default(ServiceReference<TakePhotoService>);
			public static ServiceReference<TamatownMemorableMomentService> TamatownMemorableMomentService = default(ServiceReference<TamatownMemorableMomentService>);
			public static ServiceReference<NotificationService> NotificationService = default(ServiceReference<NotificationService>);
			public static ServiceReference<OnboardingService> OnboardingService = default(ServiceReference<OnboardingService>);
			public static ServiceReference<TamagotchiCloudService> CloudSavingService = default(ServiceReference<TamagotchiCloudService>);
			public static ServiceReference<IDailyChallengeService> DailyChallengeService = default(ServiceReference<IDailyChallengeService>);
			public static ServiceReference<PlayerData> PlayerData = default(ServiceReference<PlayerData>);
			public static ServiceReference<SaveFileService> SaveFileService = default(ServiceReference<SaveFileService>);
			public static ServiceReference<IFacebookService> FacebookService = default(ServiceReference<IFacebookService>);
			public static ServiceReference<StoreService> StoreService = default(ServiceReference<StoreService>);
			public static ServiceReference<FloaterService> FloaterService = default(ServiceReference<FloaterService>);
			public static ServiceReference<SessionStartPopupsService> SessionStartPopupsService = default(ServiceReference<SessionStartPopupsService>);
			/// <summary>
			/// The field order mirrors the property order above, only for reading. Static fields
			/// initialized to default values do not depend on one another, so reordering them
			/// changes nothing.
			/// </summary>
			public static ServiceReference<IWindowService> WindowService = default(ServiceReference<IWindowService>);
		}
	}
}
