/*
 * Marks one scene spot for a memorable moment and keeps its serialized ID, the button to activate,
 * an optional particle parent and a camera. Moment code reaches it through its location ID and
 * uses HasCustomParticleTransform to decide where particles go.
 */
using UnityEngine;

using Pelsara.MTF.Camera.Memories;
using Pelsara.MTF.Environments.Buttons;
using Pelsara.MTF.Gameplay.Locations;

namespace Pelsara.MTF.Memories
{
    public class MemorableMomentLocation : LocationReporter<MemorableMomentLocation>
    {
        [SerializeField]
        private MemorableMomentLocationID memorableMomentLocationID = default;
        [SerializeField]
        private EnvironmentButton environmentButton = default;
        [SerializeField]
        [Tooltip("If left empty, particle will be parented to environment button transform")]
        private Transform customParticleTransform = default;
        [SerializeField]
        private MemorableMomentCamera camera = default;

        /// <summary>
        /// Reports the serialized moment ID as this reporter's location ID, so the ID can hand back
        /// this component.
        /// </summary>
        public override LocationID LocationID => memorableMomentLocationID;
        override protected MemorableMomentLocation Component => this;
        public EnvironmentButton EnvironmentButton => environmentButton;
        public Transform CustomParticleTransform => customParticleTransform;
        public MemorableMomentCamera Camera => camera;

        public bool HasCustomParticleTransform()
        {
            return customParticleTransform != null;
        }
    }
}
