/*
 * Gives a tamagotchi visual a hit test against its animated skinned mesh and reports which bone
 * was hit. StartCollisions disables the behaviour's ordinary collider, reads bone weights and the
 * triangles of every submesh into static lists, and bakes the current pose into a MeshCollider.
 * UpdateCollisions re-bakes so the collider follows animation, and StopCollisions clears the lists
 * and re-enables the ordinary collider. Raycast answers only between start and stop, choosing a
 * physics or a manual triangle test by a static flag. The baked mesh and lists are static, so all
 * instances share one set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelsara.MTF.Gameplay.TamagotchiVisuals
{
	[RequireComponent(typeof(TamagotchiVisual))]
	public class SkinnedMeshRaycaster : MonoBehaviour
	{
		private static Mesh mesh;
		/// <summary>
		/// False by default, so Raycast uses the physics path unless this is changed.
		/// </summary>
		private static bool HifiManualRaycast = false;

		private static readonly List<Vector3> vertices = new List<Vector3>();
		private static readonly List<int> triangles = new List<int>();
		private static readonly List<int> tempTriangles = new List<int>();
		private static readonly List<Vector3> normals = new List<Vector3>();
		private static readonly List<BoneWeight> boneweights = new List<BoneWeight>();

		private SkinnedMeshRenderer skinnedMeshRenderer;
		private MeshCollider meshCollider;
		private TamagotchiVisual tamagotchiVisual;
		private bool isStarted;

		private Transform[] bones;

		private void Awake()
		{
			tamagotchiVisual = GetComponent<TamagotchiVisual>();
			meshCollider = gameObject.GetOrAddComponent<MeshCollider>();
		}

		[ContextMenu("StartHighFidelityCollisions")]
		public void StartCollisions()
		{
			isStarted = true;

			skinnedMeshRenderer = GetComponentInChildren<SkinnedMeshRenderer>(true);
			if (skinnedMeshRenderer == null)
			{
				return;
			}

			// A single baked mesh is created on the first start and reused afterwards.
			if (mesh == null)
			{
				mesh = new Mesh();
			}

			if (tamagotchiVisual.TamagotchiBehaviour.Collider != null)
			{
				tamagotchiVisual.TamagotchiBehaviour.Collider.enabled = false;
			}

			skinnedMeshRenderer.sharedMesh.GetBoneWeights(boneweights);

			int subMeshesCount = skinnedMeshRenderer.sharedMesh.subMeshCount;
			// Triangle indices of all submeshes are concatenated, so a triangle index times three
			// addresses that triangle's first vertex in this list.
			for (int j = 0; j < subMeshesCount; j++)
			{
				skinnedMeshRenderer.sharedMesh.GetTriangles(tempTriangles, j);
				triangles.AddRange(tempTriangles);
			}
			tempTriangles.Clear();

			bones = skinnedMeshRenderer.bones;

			UpdateCollisions();
		}

		public void UpdateCollisions()
		{
			if (skinnedMeshRenderer == null)
			{
				return;
			}

			// Baking captures the renderer's current pose; the collider keeps the last baked pose
			// until this runs again.
			skinnedMeshRenderer.BakeMesh(mesh);
			meshCollider.sharedMesh = mesh;
		}

		[ContextMenu("StopHighFidelityCollisions")]
		public void StopCollisions()
		{
			isStarted = false;
			triangles.Clear();
			boneweights.Clear();
			vertices.Clear();
			normals.Clear();
			bones = null;

			// If start found no renderer, the ordinary collider was never disabled, so nothing
			// needs re-enabling.
			if (skinnedMeshRenderer == null)
			{
				return;
			}

			skinnedMeshRenderer = null;

			if (tamagotchiVisual.TamagotchiBehaviour.Collider != null)
			{
				tamagotchiVisual.TamagotchiBehaviour.Collider.enabled = true;
			}
		}

		public bool Raycast(Ray ray, out Vector3 position, out Vector3 normal, out Transform transform)
		{
			position = default;
			normal = default;
			transform = null;

			if (isStarted == false)
			{
				return false;
			}

			if (HifiManualRaycast == true)
			{
				return RaycastManual(ray, out position, out normal, out transform);
			}
			else
			{
				return RaycastPhysics(ray, out position, out normal, out transform);
			}
		}

		private bool RaycastPhysics(Ray ray, out Vector3 position, out Vector3 normal, out Transform transform)
		{
			position = default;
			normal = default;
			transform = default;

			// Casts up to 10 units against the default layer mask.
			if (Physics.Raycast(ray, out RaycastHit raycastHit, 10f, Layers.DEFAULT_MASK) == true)
			{
				// someone else is stealing the raycast
				if (skinnedMeshRenderer != null && raycastHit.collider != meshCollider)
				{
					return false;
				}

				position = raycastHit.point;
				normal = raycastHit.normal;

				// When started without a renderer, the plain hit transform is returned.
				if (skinnedMeshRenderer == null)
				{
					transform = raycastHit.transform;
					return true;
				}

				// Example: a hit on triangle 4 reads triangles[12], that triangle's first vertex,
				// whose boneIndex0 picks the bone. Each lookup is range-checked and logs an error
				// on failure.
				int triangleIndex = raycastHit.triangleIndex * 3;

				if (triangles.Count <= triangleIndex)
				{
					Debug.LogError($"{nameof(triangles)}.{nameof(triangles.Count)} = {triangles.Count} <= {triangleIndex}", this);
					return false;
				}

				int mesStartVertexIndex = triangles[raycastHit.triangleIndex * 3];

				if (boneweights.Count <= mesStartVertexIndex)
				{
					Debug.LogError($"{nameof(boneweights)}.{nameof(boneweights.Count)} = {boneweights.Count} <= {mesStartVertexIndex}", this);
					return false;
				}

				BoneWeight boneWeight = boneweights[mesStartVertexIndex];

				if (bones.Length <= boneWeight.boneIndex0)
				{
					Debug.LogError($"{nameof(bones)}.{nameof(bones.Length)} = {bones.Length} <= {boneWeight.boneIndex0}", this);
					return false;
				}

				transform = bones[boneWeight.boneIndex0].transform;
				return true;
			}

			return false;
		}

		private bool RaycastManual(Ray ray, out Vector3 position, out Vector3 normal, out Transform transform)
		{
			position = default;
			normal = default;
			transform = null;

			float minDistance = float.MaxValue;

			mesh.GetVertices(vertices);
			mesh.GetNormals(normals);

			// The ray is moved into the renderer's local space, where the baked vertices lie, and
			// the results are moved back to world space at the end.
			ray.direction = skinnedMeshRenderer.transform.InverseTransformDirection(ray.direction);
			ray.origin = skinnedMeshRenderer.transform.InverseTransformPoint(ray.origin);

			int triangleCount = triangles.Count / 3;
			// Every triangle is tested and the nearest hit wins. Its normal is the normalized sum
			// of its three vertex normals, and its bone comes from the first vertex's boneIndex0.
			for (int i = 0; i < triangleCount; i++)
			{
				int index = i * 3;
				if (IntersectTriangle(ray, vertices[triangles[index]], vertices[triangles[index + 2]], vertices[triangles[index + 1]], out float distance) == true)
				{
					if (minDistance > distance)
					{
						minDistance = distance;
						position = ray.origin + ray.direction * distance;
						Vector3 averageWeight = default;
						for (int boneIndex = 0; boneIndex < 3; boneIndex++)
						{
							averageWeight += normals[triangles[index + boneIndex]];
						}
						normal = averageWeight.normalized;

						{
							BoneWeight boneWeight = boneweights[triangles[index]];
							transform = bones[boneWeight.boneIndex0].transform;
						}
					}
				}
			}

			position = skinnedMeshRenderer.transform.TransformPoint(position);
			normal = skinnedMeshRenderer.transform.TransformDirection(normal);

			return true;
		}

		/// <summary>
		/// Möller–Trumbore ray–triangle test. u and v are barycentric coordinates of the hit, which
		/// is inside the triangle when both are non-negative and sum to at most 1. The output is
		/// the distance along the ray direction.
		/// </summary>
		private static bool IntersectTriangle(Ray ray, Vector3 v1, Vector3 v2, Vector3 v3, out float intersectionDistance)
		{
			intersectionDistance = 0;

			// Find vectors for two edges sharing v1
			Vector3 e1 = v2 - v1;
			Vector3 e2 = v3 - v1;

			// Begin calculating determinant - also used to calculate u parameter
			Vector3 p = Vector3.Cross(ray.direction, e2);

			// if determinant is near zero, ray lies in plane of triangle
			float det = Vector3.Dot(p, e1);

			// not culling
			if (Mathf.Approximately(det, 0f) == true)
			{
				return false;
			}

			float inv_det = 1f / det;

			// calculate distance from v1 to ray origin
			Vector3 t = ray.origin - v1;

			// Calculate u parameter and test bound
			float u = Vector3.Dot(t, p) * inv_det;

			// The intersection lies outside of the triangle
			if (u < 0d || u > 1d)
			{
				return false;
			}

			// Prepare to test v parameter
			Vector3 q = Vector3.Cross(t, e1);

			// Calculate V parameter and test bound
			float v = Vector3.Dot(ray.direction, q) * inv_det;

			// The intersection lies outside of the triangle
			if (v < 0d || u + v > 1d)
			{
				return false;
			}

			intersectionDistance = Vector3.Dot(e2, q) * inv_det;

			return true;
		}
	}
}
