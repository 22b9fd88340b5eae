using System;
using UnityEngine;

namespace Pelsara.MTF.Animations
{
	/// <summary>
	/// Sits on a character's root and links the named bones to the transforms of its rig, so effects
	/// can be attached to a bone.
	/// </summary>
	public class LinkingBoneTransforms : MonoBehaviour
	{
		[Serializable]
		private class BoneLink
		{
			public Bone bone;
			public Transform transform;
		}

		[SerializeField]
		private BoneLink[] boneLinks = new BoneLink[0];

		/// <summary>
		/// The transform linked to the bone; the character's own transform for an unlinked bone.
		/// </summary>
		public Transform GetBoneTransform(Bone bone)
		{
			foreach (BoneLink link in boneLinks)
			{
				if (link.bone == bone && link.transform != null)
				{
					return link.transform;
				}
			}
			return transform;
		}
	}
}
