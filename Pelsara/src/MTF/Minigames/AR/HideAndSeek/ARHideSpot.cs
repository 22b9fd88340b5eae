/*
 * A hiding place for the AR hide-and-seek game. Setup stores the hiding tamagotchi, then creates
 * and plays the hidden sequence prefab as a child of this spot. FoundEnumerator replaces that with
 * the found sequence, waits for it to end, returns the tamagotchi to its global root transform and
 * destroys the found sequence. Clear destroys whichever sequences exist and drops the tamagotchi
 * reference. Ranges, hint transforms and the optional town item are read by other code.
 */
using System.Collections.Generic;

using UnityEngine;

using Pelsara.Framework.Attributes;

using Pelsara.Framework.Routines;

using Pelsara.MTF.Items;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Player;
using Pelsara.MTF.Visuals;

namespace Pelsara.MTF.Minigames.AR.HideAndSeek
{
  public class ARHideSpot : MonoBehaviour
  {
    [SerializeField, PrefabsOnly] private GameObject hiddenSequencePrefab;
    [SerializeField, PrefabsOnly] private GameObject foundSequencePrefab;

    [SerializeField, Tooltip("If set, this hidespot will only be available when town item is placed")] private TownItem townItem;

    [SerializeField, ReadOnly] private List<Transform> hintTransforms;

    [SerializeField] protected float seenRange = 10f;
    [SerializeField] protected float foundRange = 3f;

    public float SeenRange { get { return seenRange; } }
    public float FoundRange { get { return foundRange;} }

    public TownItem TownItem {  get { return townItem; } }


    /// <summary>
    /// Setup must set this before CreateAndPlaySequenceController or FoundEnumerator run, because
    /// both pass it on or use it.
    /// </summary>
    private HidingTamagotchiBehaviour hidingTamagotchiBehaviour;

    private HiddenTamagotchiSequenceController hiddenSequence;
    private HiddenTamagotchiSequenceController foundSequence;

    #region HideAndSeekManager

    public void Setup(HidingTamagotchiBehaviour hidingTamagotchiBehaviour)
    {
      this.hidingTamagotchiBehaviour = hidingTamagotchiBehaviour;

      hiddenSequence = CreateAndPlaySequenceController(hiddenSequencePrefab);
    }

    public void Clear()
    {
      ClearSequenceController(ref hiddenSequence);
      ClearSequenceController(ref foundSequence);

      hidingTamagotchiBehaviour = null;
    }

    /// <summary>
    /// One star maps to index 0. A star count of zero, or one above the list size, makes the List
    /// indexer throw.
    /// </summary>
    public Transform GetHintLocationAtStars(int stars)
    {
      return hintTransforms[stars - 1];
    }

    #endregion

    public System.Collections.IEnumerator FoundEnumerator()
    {
      ClearSequenceController(ref hiddenSequence);

      foundSequence = CreateAndPlaySequenceController(foundSequencePrefab);
      yield return foundSequence.WaitFor();

      hidingTamagotchiBehaviour.ResetToGlobalRootTransform();

      ClearSequenceController(ref foundSequence);
    }

    /// <summary>
    /// The instance is parented to this spot and its local transform reset before its controller is
    /// set up and played.
    /// </summary>
    private HiddenTamagotchiSequenceController CreateAndPlaySequenceController(GameObject sequencePrefab)
    {
      GameObject sequence = Instantiate(sequencePrefab, transform);
      sequence.transform.ResetLocal();

      HiddenTamagotchiSequenceController sequenceController = sequence.GetComponent<HiddenTamagotchiSequenceController>();
      sequenceController.Setup(hidingTamagotchiBehaviour);
      sequenceController.Play();

      return sequenceController;
    }

    /// <summary>
    /// Taken by ref so the caller's field is set to null. A null field is skipped, so Clear can run
    /// again safely.
    /// </summary>
    private void ClearSequenceController(ref HiddenTamagotchiSequenceController sequenceController)
    {
      if (sequenceController != null)
      {
        sequenceController.Clear();
        Destroy(sequenceController.gameObject);

        sequenceController = null;
      }
    }
  }
}
