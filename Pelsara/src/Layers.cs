/*
 * Maps names to Unity layer indices and to the one-bit masks built from them, so code that assigns
 * a layer can use the index while physics queries and camera culling can use the mask. Each mask
 * field shifts 1 left by the index declared just above it.
 */
using UnityEngine;

/// <summary>
/// The fields are static readonly rather than const, so they cannot appear in case labels or
/// attribute arguments. To test several layers at once, combine masks with |: for example,
/// GROUND_MASK | CHARACTER_MASK is 2048 + 32768 = 34816.
/// </summary>
public static class Layers
{
	public static readonly int DEFAULT = 0; //0000 0000 0000 0000 0000 0000 0000 0001
	/// <summary>
	/// Static field initializers run in declaration order, so each mask must stay below its index
	/// field. If a mask were moved above its index, the index would still read 0 and the mask would
	/// come out as 1. Indices must stay within 0 to 31, because C# uses only the low five bits of
	/// an int shift count.
	/// </summary>
	public static readonly int DEFAULT_MASK = 1 << DEFAULT;

	public static readonly int TRANSPARENT_FX = 1; //0000 0000 0000 0000 0000 0000 0000 0010
	public static readonly int TRANSPARENT_FX_MASK = 1 << TRANSPARENT_FX;

	public static readonly int IGNORE_RAYCAST = 2; //0000 0000 0000 0000 0000 0000 0000 0100
	public static readonly int IGNORE_RAYCAST_MASK = 1 << IGNORE_RAYCAST;

	public static readonly int WATER = 4; //0000 0000 0000 0000 0000 0000 0001 0000
	public static readonly int WATER_MASK = 1 << WATER;

	public static readonly int UI = 5; //0000 0000 0000 0000 0000 0000 0010 0000
	public static readonly int UI_MASK = 1 << UI;

	public static readonly int SNAPSHOT = 8; //0000 0000 0000 0000 0000 0001 0000 0000
	public static readonly int SNAPSHOT_MASK = 1 << SNAPSHOT;

	public static readonly int SPLASH_SCREEN = 9; //0000 0000 0000 0000 0000 0010 0000 0000
	public static readonly int SPLASH_SCREEN_MASK = 1 << SPLASH_SCREEN;

	public static readonly int ACTIVITY = 10; //0000 0000 0000 0000 0000 0100 0000 0000
	public static readonly int ACTIVITY_MASK = 1 << ACTIVITY;

	public static readonly int GROUND = 11; //0000 0000 0000 0000 0000 1000 0000 0000
	public static readonly int GROUND_MASK = 1 << GROUND;

	public static readonly int DRAGGABLE = 12; //0000 0000 0000 0000 0001 0000 0000 0000
	public static readonly int DRAGGABLE_MASK = 1 << DRAGGABLE;

	public static readonly int PARTICLE_COLLISION = 13; //0000 0000 0000 0000 0010 0000 0000 0000
	public static readonly int PARTICLE_COLLISION_MASK = 1 << PARTICLE_COLLISION;

	public static readonly int SHADER_PROPERTIES = 14; //0000 0000 0000 0000 0100 0000 0000 0000
	public static readonly int SHADER_PROPERTIES_MASK = 1 << SHADER_PROPERTIES;

	public static readonly int CHARACTER = 15; //0000 0000 0000 0000 1000 0000 0000 0000
	public static readonly int CHARACTER_MASK = 1 << CHARACTER;

	public static readonly int ARFOOD_COLLIDER = 16; //0000 0000 0000 0001 0000 0000 0000 0000
	public static readonly int ARFOOD_COLLIDER_MASK = 1 << ARFOOD_COLLIDER;

	public static readonly int HIDING_BLOCKER = 17; //0000 0000 0000 0010 0000 0000 0000 0000
	public static readonly int HIDING_BLOCKER_MASK = 1 << HIDING_BLOCKER;

	public static readonly int ARPLANE = 18; //0000 0000 0000 0100 0000 0000 0000 0000
	public static readonly int ARPLANE_MASK = 1 << ARPLANE;

	public static readonly int BASKET_BALL_BASKET = 19; //0000 0000 0000 1000 0000 0000 0000 0000
	public static readonly int BASKET_BALL_BASKET_MASK = 1 << BASKET_BALL_BASKET;
}
