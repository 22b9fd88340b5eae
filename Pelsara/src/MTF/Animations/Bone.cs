/*
 * Skeleton bones that animation code can address by name.
 */
namespace Pelsara.MTF.Animations {
	public enum Bone {
		Root,
    Hip,
		LeftHand,
		RightHand
	}
}
