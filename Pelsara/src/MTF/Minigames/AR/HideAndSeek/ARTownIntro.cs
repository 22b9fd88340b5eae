/*
 * Plays the town's appear animation. ShowTown gathers the transforms of every MeshRenderer and
 * TownItemVisual below this object and sorts them by world x. It then hides each transform that is
 * not under an excluded one, squashes it, and tweens it back to full scale with a growing delay,
 * so the town appears left to right. With 40 transforms and none excluded, each delay step is
 * 0.025 s and the last tween starts at 0.975 s. Excluded transforms still count in that step but
 * don't advance the delay, so the spread gets shorter.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Pelsara.Framework.Audio.Library;
using Pelsara.MTF.Environments;
using Pelsara.MTF.Gameplay;
using UnityEngine;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
  public class ARTownIntro : MonoBehaviour
  {
    [SerializeField] private List<Transform> excludeAnimation;
    
    [SerializeField] private AudioKeyReference cityAppearSound;
    
    /// <summary>
    /// Starts at the transform itself, so a transform that is listed directly also counts as
    /// excluded.
    /// </summary>
    private bool HasParentThatIsExcluded(Transform checkTransform)
    {
      Transform currParentTransform = checkTransform;

      do
      {
        for (int i = 0, amountExclude = excludeAnimation.Count; i < amountExclude; ++i)
        {
          if (currParentTransform == excludeAnimation[i])
          {
            return true;
          }
        }

        currParentTransform = currParentTransform.parent;
      } while (currParentTransform != null);

      return false;
    }

    public void ShowTown()
    {
      // start playing the town appear sound
      cityAppearSound.Play(this, null);

      List<MeshRenderer> allMeshRenderers = new List<MeshRenderer>();
      GetComponentsInChildren(allMeshRenderers);
      List<Transform> allTransformReferencing = allMeshRenderers.ConvertAll(meshRenderer => meshRenderer.transform);

      List<TownItemVisual> allTownItemVisuals = new List<TownItemVisual>();
      GetComponentsInChildren(allTownItemVisuals);
      allTransformReferencing.AddRange(allTownItemVisuals.ConvertAll(townItemVisual => townItemVisual.transform));

      allTransformReferencing.Sort((t1, t2) => t1.position.x.CompareTo(t2.position.x));

      // With no transforms this gives float infinity, but the loop below never runs.
      float perItemDelay = 1.0f / allTransformReferencing.Count;
      float currDelay = 0.0f;

      for(int i = 0, amountTransforms = allTransformReferencing.Count; i < amountTransforms; ++i)
      {
        Transform toAppearTransform = allTransformReferencing[i];
        if(HasParentThatIsExcluded(toAppearTransform))
        {
          continue;
        }

        toAppearTransform.gameObject.SetActive(false);
        toAppearTransform.transform.localScale = new Vector3(0.3f, 0.1f, 0.3f);
        // The object stays inactive during the tween delay and is made active again by OnStart.
        toAppearTransform.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).SetDelay(currDelay ).OnStart(()=> { toAppearTransform.gameObject.SetActive(true); });
        currDelay += perItemDelay;
      }
    }
  }
}
