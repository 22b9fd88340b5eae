/*
 * Scales a pooled indicator for a tile that spans several rows, using the tile sizes from
 * PianoTilesManager. Initialize stretches the line and shifts the object down, SetFillPercentage
 * scales the fill's height clamped to 0–1, and OnSpawn returns a reused instance to empty fill at
 * the parent's origin.
 */
using Pelsara.MTF.General;
using Pelsara.Pooling;
using UnityEngine;

namespace Pelsara.MTF.Minigames.PianoTiles
{
    public class PianoTilesHoldIndicator : MonoBehaviour, IOnSpawn
    {
        [SerializeField] Transform fill;
        [SerializeField] Transform line;

        public void Initialize(int tileLength)
        {
            Vector3 lineScale = line.localScale;
            // Example: for 3 rows with TileSize.y 0.5, the line height is 3 * 0.5 - 0.25 = 1.25.
            lineScale.y = tileLength * PianoTilesManager.Instance.TileSize.y - PianoTilesManager.Instance.HalfTile.y;
            line.localScale = lineScale;

            Vector3 pos = transform.localPosition;
            // The shift subtracts from the current position, so Initialize should run once after
            // OnSpawn has zeroed it; a second call would move the object down again.
            pos.y -= (tileLength - 1) * PianoTilesManager.Instance.HalfTile.y;
            transform.localPosition = pos;
        }

        public void SetFillPercentage(float scaler)
        {
            Vector3 scale = fill.transform.localScale;
            scale.y = Mathf.Clamp01(scaler);
            fill.transform.localScale = scale;
        }

        void IOnSpawn.OnSpawn()
        {
            SetFillPercentage(0);
            transform.localPosition = Vector3.zero;
        }
    }
}
