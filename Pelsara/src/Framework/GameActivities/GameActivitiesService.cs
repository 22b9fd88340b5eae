using Pelsara.Framework.CloudSaving;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.Framework.GameActivities
{
    public class GameActivitiesService : MonoBehaviour
    {
        [SerializeField]
        private GameActivitiesConfig[] configs;

        private IGameActivitiesProvider cachedProvider;

        public IGameActivitiesProvider Provider
        {
            get
            {
                Initialize();
                return cachedProvider;
            }
        }

        private void Initialize()
        {
            if (cachedProvider != null)
            {
                return;
            }
#if UNITY_EDITOR
            cachedProvider = new EditorGameActivitiesProvider();
#elif UNITY_ANDROID && !UNITY_EDITOR
            GameActivitiesConfig config = GetConfigByPlaftorm();
            cachedProvider = new AndroidGameActivitiesProvider(config);
            if (config.EnableCloudSaving)
            {
                ServiceLocator.Instance.RegisterInstance<ICloudSavingProvider>(new AndroidCloudSavingProvider());
            }
#endif
        }

        private GameActivitiesConfig GetConfigByPlaftorm()
        {
            for (int i = 0; i < configs.Length; i++)
            {
                GameActivitiesConfig config = configs[i];
                if (config.RuntimePlatform == Application.platform)
                {
                    return config;
                }
            }
            return default(GameActivitiesConfig);
        }

        protected virtual void Awake()
        {
            Initialize();
        }

    }
}
