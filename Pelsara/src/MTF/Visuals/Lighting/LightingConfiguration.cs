using UnityEngine;

namespace Pelsara.MTF.Visuals.Lighting
{
	/// <summary>
	/// A light setup: the ambient colour and the key light's colour, intensity and direction.
	/// </summary>
	[CreateAssetMenu(menuName = "Database/LightingConfiguration", fileName = "LightingConfiguration")]
	public class LightingConfiguration : ScriptableObject
	{
		[SerializeField] private Color ambientColor = Color.gray;
		[SerializeField] private Color lightColor = Color.white;
		[SerializeField] private float lightIntensity = 1f;
		[SerializeField] private Vector3 lightEulerAngles = new Vector3(50f, -30f, 0f);

		public Color AmbientColor { get { return ambientColor; } }
		public Color LightColor { get { return lightColor; } }
		public float LightIntensity { get { return lightIntensity; } }
		public Quaternion LightRotation { get { return Quaternion.Euler(lightEulerAngles); } }

		private static LightingConfiguration defaultSnapshot;

		/// <summary>
		/// The setup snapshots of pets and items are rendered in.
		/// </summary>
		public static LightingConfiguration DefaultSnapshot
		{
			get
			{
				if (defaultSnapshot == null) defaultSnapshot = Resources.Load<LightingConfiguration>("Lighting/DefaultSnapshot");
				return defaultSnapshot;
			}
		}
	}
}
