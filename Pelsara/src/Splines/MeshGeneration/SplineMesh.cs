/*
 * Base for components that turn a spline, or a subrange of it, into a mesh written to a MeshFilter
 * and MeshCollider. Enabling subscribes to change notifications and creates the mesh. Each change
 * that concerns this component's spline or range calls UpdateContent. UpdateContent checks that an
 * update is possible, ensures the mesh exists, and has the subclass fill it for a start distance
 * and length. It then reassigns the collider mesh.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Pelsara.Splines.MeshGeneration
{
    [ExecuteInEditMode]
    public abstract class SplineMesh : MonoBehaviour, ISplineContent
    {
        /// <summary>
        /// The duplicator caps its copies so the vertex count stays near this value, below the
        /// 65535 vertices a mesh with the default 16-bit index format can address.
        /// </summary>
        public static readonly int MAX_VERTICES = 65000;

        [Header("Source")]
        [SerializeField] protected Spline spline;
        [SerializeField] protected SplineRange splineRange;

        [Header("Result")]
        [SerializeField] private MeshFilter meshFilter;
        [SerializeField] private MeshCollider meshCollider;
        [SerializeField] private Mesh mesh;

        public Spline Spline
        {
            get => spline;
            set => spline = value;
        }

        public MeshFilter MeshFilter
        {
            get => meshFilter;
            set => meshFilter = value;
        }

        public MeshCollider Collider
        {
            get => meshCollider;
            set => meshCollider = value;
        }

        #region Spline Mesh

        protected abstract void GenerateMeshData(Mesh mesh, float min, float range);

        #endregion

        #region MonoBehaviour

        private void OnEnable()
        {
            Spline.OnSplineChanged += OnSplineChanged;
            SplineRange.OnSplineRangeChanged += OnSplineRangeChanged;

            // Runs after subscribing, so the mesh and its assignments exist before any update
            // arrives.
            Initialize();
        }

        private void OnDisable()
        {
            Spline.OnSplineChanged -= OnSplineChanged;
            SplineRange.OnSplineRangeChanged -= OnSplineRangeChanged;
        }

        #endregion

        #region ISplineContent

        public void UpdateContent()
        {
            // Can't update mesh.
            if (!CanUpdateMesh())
                return;

            Initialize();

            // Generate mesh.
            if (splineRange == null)
            {
                // Without a range, the mesh spans from distance 0 to the distance the spline
                // reports for fraction 1.
                GenerateMeshData(mesh, 0f, spline.GetDistance(1f));
            }
            else
            {
                GenerateMeshData(mesh, splineRange.Min, splineRange.Range);
            }
            
            // Update collider.
            if (meshCollider != null)
                meshCollider.sharedMesh = mesh;
        }

        #endregion

        #region Private

        protected virtual bool CanUpdateMesh()
        {
            return spline != null;
        }

        protected virtual void Initialize()
        {
            // Create mesh.
            if (mesh == null)
            {
                // The mesh is created once and kept in a serialized field, so later updates
                // rewrite the same object.
                mesh = CreateNewMesh();
            }
            else
            {
                UpdateMeshName();
            }

            // Set the shared mesh.
            if (meshFilter != null && meshFilter.sharedMesh == null)
            {
                // Assigned only when empty, so a mesh already set on the filter or collider is not
                // replaced.
                meshFilter.sharedMesh = mesh;
            }
            if (meshCollider != null && meshCollider.sharedMesh == null)
            {
                meshCollider.sharedMesh = mesh;
            }
        }

        private Mesh CreateNewMesh()
        {
            Mesh newMesh = new Mesh();
            newMesh.name = GetMeshName();
            return newMesh;
        }

        private void UpdateMeshName()
        {
        }

        private string GetMeshName()
        {
            string meshName;
            if (transform.parent != null)
            {
                // Named after the parent when there is one, otherwise after this object.
                meshName = string.Format("{0}_Mesh", transform.parent.name);
            }
            else
                meshName = string.Format("{0}_Mesh", name);

            // Removed clones from name.
            Regex regex = new Regex("(\\(.*\\))");
            // The pattern is greedy, removing everything from the first opening bracket to the
            // last closing one: "Road (1)_Mesh" becomes "Road _Mesh", and the space removal then
            // yields "Road_Mesh".
            meshName = regex.Replace(meshName, string.Empty);

            // Remove whitespaces.
            meshName = meshName.Replace(" ", string.Empty);

            return meshName;
        }

        #endregion

        #region Event Callbacks

        private void OnSplineChanged(Spline spline)
        {
            // Notifications for other splines are ignored.
            if (this.spline == spline)
            {
                // Don't need to update if using spline ranges, since 
                // they will call for updates if they change.
                if (splineRange == null)
                    UpdateContent();
            }
        }

        private void OnSplineRangeChanged(SplineRange splineRange)
        {
            if (this.splineRange == splineRange)
                UpdateContent();
        }

        #endregion
    }
}
