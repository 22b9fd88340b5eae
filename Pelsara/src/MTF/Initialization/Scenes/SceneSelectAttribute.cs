using UnityEngine;

namespace Pelsara.MTF.Initialization.Scenes
{
    /// <summary>
    /// When applied to a string field, turns that field into a scene popup.
    /// </summary>
    public class SceneSelectAttribute : PropertyAttribute
    {
        /// <summary>
        /// By default the popup offers only build scenes and shows a plain string.
        /// </summary>
        public SceneSelectAttribute()
        {
            BuildScenes = true;
            ShowAsObject = false;
        }

        public bool BuildScenes { get; set; }
        public bool ShowAsObject { get; set; }

        /// <summary>
        /// Limits the popup to scenes inside this folder.
        /// </summary>
        public string InFolder { get; set; }
    }
}
