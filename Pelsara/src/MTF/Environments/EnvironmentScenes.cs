/*
 * Registry asset holding the EnvironmentScene entries. In the editor, validation flags repeated or
 * nonexistent scene paths. FindEnvironmentScene maps a loaded Scene back to its entry by exact
 * path.
 */
using Pelsara.Framework.Enums;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;

namespace Pelsara.MTF.Environments
{
	[CreateAssetMenu(fileName = "EnvironmentScenes", menuName = "Database/EnvironmentScenes")]
	public class EnvironmentScenes : Enum<EnvironmentScene>
	{
		protected override void OnValidate()
		{
			base.OnValidate();

			// Holds the paths seen so far. A repeat is logged and skipped, so the file check runs
			// once per path. File.Exists resolves a relative path against the working directory.
			HashSet<string> scenes = new HashSet<string>();
			for (int i = 0; i < items.Count; i++)
			{
				EnvironmentScene scene = (EnvironmentScene)items[i];
				if (scenes.Contains(scene.ScenePath))
				{
					Debug.LogError($"Duplicate scene path registered as environment scene: {scene.ScenePath}", scene);
					continue;
				}

				if (!File.Exists(scene.ScenePath))
				{
					Debug.LogError($"Scene path does not exist: {scene.ScenePath}", scene);
				}

				scenes.Add(scene.ScenePath);
			}
		}

		/// <summary>
		/// Linear scan that returns the first entry whose path equals scene.path, or null when none
		/// matches.
		/// </summary>
		public static EnvironmentScene FindEnvironmentScene(Scene scene)
		{
			for (int i = 0; i < Values.Count; i++)
			{
				EnvironmentScene environmentScene = Values[i];
				if (environmentScene.ScenePath == scene.path)
				{
					return environmentScene;
				}
			}
			return null;
		}
	}
}
