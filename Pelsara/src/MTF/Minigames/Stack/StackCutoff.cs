using DG.Tweening;
using Pelsara.LaneRacers.Graphics;
using UnityEngine;

namespace Pelsara.MTF.Minigames.Stack
{
    /// <summary>
    /// The piece cut off a platform: it takes the platform's look and tips off over the cut edge.
    /// </summary>
    public class StackCutoff : MonoBehaviour
    {
        public MaterialProperties materialProperties;

        [SerializeField] private float fallDistance = 4f;
        [SerializeField] private float tiltAngle = 60f;
        [SerializeField] private float fallDuration = 1.5f;

        private void Awake()
        {
            if (materialProperties == null)
                materialProperties = GetComponentInChildren<MaterialProperties>();
        }

        /// <summary>
        /// sign is the side of the overhang along the platform's axis, cutSize its scaled size.
        /// </summary>
        public void FlyOff(Vector3 position, float sign, bool isTraversingX, Vector3 cutSize)
        {
            DOTween.Kill(transform);
            transform.position = position;
            transform.rotation = Quaternion.identity;

            Vector3 away = (isTraversingX ? Vector3.right : Vector3.forward) * sign;
            float width = Mathf.Abs(isTraversingX ? cutSize.x : cutSize.z);
            Vector3 tilt = isTraversingX ? new Vector3(0f, 0f, -sign * tiltAngle) : new Vector3(sign * tiltAngle, 0f, 0f);

            transform.DOMove(position + away * width + Vector3.down * fallDistance, fallDuration).SetEase(Ease.InQuad);
            transform.DORotate(tilt, fallDuration).SetEase(Ease.InQuad);
        }
    }
}
