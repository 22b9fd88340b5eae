using Pelsara.Framework.SubPrefab;
using UnityEngine;

namespace Pelsara.MTF.AssetBundles
{
    /// <summary>
    /// A character model nested as a sub prefab; its prefab ships with the data rather than in a
    /// bundle.
    /// </summary>
    public class CharacterAssetBundleSubPrefab : SubPrefab<GameObject>
    {
        /// <summary>
        /// The character's animator, wherever it sits in the instance; null before instantiation.
        /// </summary>
        public Animator Animator
        {
            get { return InstanceObject != null ? InstanceObject.GetComponentInChildren<Animator>(true) : null; }
        }
    }
}
