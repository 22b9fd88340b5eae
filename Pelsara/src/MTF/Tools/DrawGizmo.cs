/*
 * Draws a cube gizmo of the serialized size and color at this object's position in the Scene view.
 */
using UnityEngine;

namespace Pelsara.MTF.Tools
{
  public class DrawGizmo : MonoBehaviour
  {

    [SerializeField] private float size = 0.1f;
    [SerializeField] private Color color = Color.yellow;

    private void OnDrawGizmos()
    {
      Gizmos.color    = color;
      Gizmos.DrawCube(transform.position, Vector3.one * size);
    }
  }
}
