using Pelsara.MTF.General;
using UnityEngine;

namespace Pelsara.MTF.Visuals.Lighting
{
	/// <summary>
	/// Swaps the scene's lighting for a configuration and puts the scene's own back afterwards.
	/// </summary>
	public class LightingController : SingletonBehaviour<LightingController>
	{
		[SerializeField]
		private Light keyLight;

		private bool applied;
		private Color savedAmbientColor;
		private Color savedLightColor;
		private float savedLightIntensity;
		private Quaternion savedLightRotation;

		/// <summary>
		/// Applying again before a restore keeps the scene's lighting saved from the first time.
		/// </summary>
		public void ApplyLighting(LightingConfiguration configuration)
		{
			if (configuration == null)
				return;

			if (!applied)
			{
				savedAmbientColor = RenderSettings.ambientLight;
				if (keyLight != null)
				{
					savedLightColor = keyLight.color;
					savedLightIntensity = keyLight.intensity;
					savedLightRotation = keyLight.transform.rotation;
				}
				applied = true;
			}

			RenderSettings.ambientLight = configuration.AmbientColor;
			if (keyLight != null)
			{
				keyLight.color = configuration.LightColor;
				keyLight.intensity = configuration.LightIntensity;
				keyLight.transform.rotation = configuration.LightRotation;
			}
		}

		public void RestoreLighting()
		{
			if (!applied)
				return;

			RenderSettings.ambientLight = savedAmbientColor;
			if (keyLight != null)
			{
				keyLight.color = savedLightColor;
				keyLight.intensity = savedLightIntensity;
				keyLight.transform.rotation = savedLightRotation;
			}
			applied = false;
		}
	}
}
