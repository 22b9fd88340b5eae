/*
 * Binds one tamagotchi GameObject to up to five timeline tracks on the PlayableDirector of the
 * SequenceController on the same object. The tamagotchi can come from four sources: an instance of
 * a prefab for a chosen ID, the active tamagotchi visual moved under this object, an object passed
 * to Setup, or an instance made by the editor test methods. PreparePlay makes the bindings before
 * playback, and ClearBinding undoes them. ClearBinding nulls the track bindings, destroys the
 * editor instance, returns the active tamagotchi to its visual and restores speech origin and
 * animation-event audio.
 */
using Pelsara.Framework.SubPrefab;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.TamagotchiVisuals;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.UI.Onboarding;
using UnityEngine;
using UnityEngine.Timeline;
using Pelsara.MTF.General;
using UnityEngine.Playables;
using Pelsara.Framework.Attributes;

namespace Pelsara.MTF.Timelines
{
  /// <summary>
  /// The PlayableDirector property reads the director from the SequenceController on this
  /// GameObject, so that component has to be present.
  /// </summary>
  [RequireComponent(typeof(SequenceController))]
  public class TamagotchiInSequence : MonoBehaviour, ISequenceBinder
  {
    /// <summary>
    /// Every track is optional: a null track is skipped both when binding and when clearing.
    /// </summary>
    [SerializeField] private TrackAsset animatorTrack = null;
    [SerializeField] private TrackAsset movementTrack = null;
    [SerializeField] private TrackAsset lookingTrack = null;
    [SerializeField] private TrackAsset activationTrack = null;
    [SerializeField] private TrackAsset audioTrack = null;
    /// <summary>
    /// A value of 1 leaves the culling bounds alone, and any other value, for example 2, is passed
    /// to ExtendBounds on the bound tamagotchi.
    /// </summary>
    [SerializeField] float animationCullingBoundsMultiplier = 1;
    [SerializeField] private bool forceAllowAudioOnBoundTamagotchi = false;

    /// <summary>
    /// When set, PreparePlay creates an instance for specificTamagotchiID, and this option takes
    /// precedence over bindActiveTamagotchi.
    /// </summary>
    [SerializeField] private bool bindSpecificTamagotchi;
    [SerializeField, HideIf("bindSpecificTamagotchi", false)] private TamagotchiID specificTamagotchiID;
    /// <summary>
    /// The speech bubble is pointed at the created instance during play, and ClearBinding sets it
    /// back to its default origin.
    /// </summary>
    [SerializeField, HideIf("bindSpecificTamagotchi", false)] private bool useThisAsSpeechOrigin = false;

    /// <summary>
    /// Only read when bindSpecificTamagotchi is false, because PreparePlay checks it in the else
    /// branch.
    /// </summary>
    [SerializeField, HideIf("bindSpecificTamagotchi", true)] private bool bindActiveTamagotchi;
    [SerializeField, HideIf("bindActiveTamagotchi", false)] private bool resetTransform = true;

    //For testing in the editor
    [Header("Editor testing")]
    [SerializeField, ReadOnly("bindSpecificTamagotchi", true)] private TamagotchiID editorTamagotchiID;
    /// <summary>
    /// Set by each binding and cleared at the end of ClearBinding.
    /// </summary>
    private GameObject boundTamagotchiGO;
    /// <summary>
    /// Only set by the editor test methods and destroyed by ClearBinding.
    /// </summary>
    private GameObject editorMainTamagotchiGO;

    private PlayableDirector playableDirector;

    /// <summary>
    /// Falls back to the editor test instance when nothing has been bound at runtime.
    /// </summary>
    public GameObject BoundTamagotchiGO => boundTamagotchiGO != null ? boundTamagotchiGO : EditorMainTamagotchiGO;
    public GameObject EditorMainTamagotchiGO => editorMainTamagotchiGO;

    /// <summary>
    /// Looked up once and cached, because binding and clearing each use it several times.
    /// </summary>
    private PlayableDirector PlayableDirector
    {
      get
      {
        if (playableDirector == null)
          playableDirector = GetComponent<SequenceController>().PlayableDirector;

        return playableDirector;
      }
    }


    /// <summary>
    /// editorTamagotchiID follows specificTamagotchiID through OnValidate whenever
    /// bindSpecificTamagotchi is set.
    /// </summary>
    public void TestInEditor()
    {
      editorMainTamagotchiGO = BindTamagotchiID(editorTamagotchiID);
    }

    public GameObject TestInEditorWithTamagotchi(TamagotchiID tamagotchiID)
    {
      editorMainTamagotchiGO = BindTamagotchiID(tamagotchiID);

      return editorMainTamagotchiGO;
    }

    public void ClearBinding()
    {
      if (editorMainTamagotchiGO != null)
        DestroyImmediate(editorMainTamagotchiGO);

      //If the active tama should be shown on a specific scene
      //The visual needs to be moved back to the Main
      //As the scene is no longer loaded and would destroy the tama otherwise
      if (bindActiveTamagotchi)
      {
        if (ActiveTamagotchiVisual.Instance != null)
        {
          var tamagotchiBehaviour = ActiveTamagotchiVisual.Instance.TamagotchiBehaviour;
          if (tamagotchiBehaviour != null)
          {
            // worldPositionStays is false, so the visual keeps its local position under the
            // ActiveTamagotchiVisual object.
            tamagotchiBehaviour.transform.SetParent(ActiveTamagotchiVisual.Instance.transform, false);

            tamagotchiBehaviour.ResetBounds();
          }
        }
      }

      if (bindSpecificTamagotchi && useThisAsSpeechOrigin)
      {
        //This will set the speach bubble back to the active tamagotchi.
        if (SpeechBubbleOverlay.Instance != null)
          SpeechBubbleOverlay.Instance.SetDefaultOrigin();
      }

      // Binding a track to null detaches the tamagotchi, so the director no longer drives it.
      if (animatorTrack != null)
        PlayableDirector.SetGenericBinding(animatorTrack, null);
      if (movementTrack != null)
        PlayableDirector.SetGenericBinding(movementTrack, null);
      if (lookingTrack != null)
        PlayableDirector.SetGenericBinding(lookingTrack, null);
      if (activationTrack != null)
        PlayableDirector.SetGenericBinding(activationTrack, null);
      if (audioTrack != null)
      {
        PlayableDirector.SetGenericBinding(audioTrack, null);
        // Binding the audio track switched the animation-event audio off, so it is switched back
        // on for the object that was bound.
        if (boundTamagotchiGO != null)
        {
          var tamaBehaviour = boundTamagotchiGO.GetComponent<TamagotchiBehaviour>();
          if (tamaBehaviour != null)
          {
            tamaBehaviour.AnimationEventAudioPlayer.AudioPlayback = true;
            tamaBehaviour.ResetBounds();
          }
        }
      }

      // Cleared last, because the audio restore above still reads it.
      boundTamagotchiGO = null;
    }

    private GameObject BindTamagotchiID(TamagotchiID tamagotchiID)
    {
      // The instance is parented to this object and its local transform is reset before binding.
      var prefab = CostumeItem.None.GetPrefab(tamagotchiID);
      var instantiatedPrefab = Instantiate(prefab, transform);
      instantiatedPrefab.transform.ResetLocal();

      return BindTamaGameObjectToTracks(instantiatedPrefab);
    }

    private GameObject BindTamaGameObjectToTracks(GameObject tamaGO)
    {
      // Outside play mode, SubPrefab.Instantiate is called before the TamagotchiBehaviour search
      // below.
      if (!Application.isPlaying)
      {
        var subPrefab = tamaGO.GetComponent<SubPrefab>();
        if (subPrefab != null)
        {
          subPrefab.Instantiate();
        }
      }

      // Passing true also searches inactive children.
      var tamaBehaviour = tamaGO.GetComponentInChildren<TamagotchiBehaviour>(true);

      if (animationCullingBoundsMultiplier != 1)
        tamaBehaviour.ExtendBounds(animationCullingBoundsMultiplier);

      if (forceAllowAudioOnBoundTamagotchi)
        tamaBehaviour.SetAllowAudio(true);

      var tamaAnimator = tamaBehaviour.Animator;

      // The movement animator is looked for on the root object; if none is found, the movement
      // track drives the tamagotchi's own animator instead.
      var movementAnimator = tamaGO.GetComponent<Animator>();
      if (movementAnimator == null)
      {
        Debug.LogWarning("Could not find movement animator (sibling of tama behaviour), using tamaAnimator");
        movementAnimator = tamaAnimator;
      }

      // The animator track and audio track get the animator's object, the movement track gets the
      // root animator's object, the looking track gets the TamagotchiBehaviour component and the
      // activation track gets that behaviour's GameObject.
      if (animatorTrack != null)
        SetAnimationBinding(animatorTrack, tamaAnimator.gameObject);
      if (movementTrack != null)
        SetAnimationBinding(movementTrack, movementAnimator.gameObject);
      if (lookingTrack != null)
        PlayableDirector.SetGenericBinding(lookingTrack, tamaBehaviour);
      if (activationTrack != null)
        PlayableDirector.SetGenericBinding(activationTrack, tamaBehaviour.gameObject);
      if (audioTrack != null)
      {
        PlayableDirector.SetGenericBinding(audioTrack, tamaAnimator.gameObject);
        // Animation-event audio stays off while the audio track is bound, so the same sound is not
        // played twice; ClearBinding turns it back on.
        tamaBehaviour.AnimationEventAudioPlayer.AudioPlayback = false;
      }

      boundTamagotchiGO = tamaGO;
      return tamaGO;
    }

    private void SetAnimationBinding(TrackAsset track, GameObject target)
    {
      PlayableDirector.SetGenericBinding(track, target);
      //Also use the editor-values instead, as the Tamagotchi animator is directly bound without Editor-values.
      var animationTrack = track as AnimationTrack;
      if (animationTrack != null && animationTrack.applyOffsets)
      {
        target.transform.localPosition = animationTrack.position;
        target.transform.localRotation = animationTrack.rotation;
      }
    }

    /// <summary>
    /// Only to be used by the TamagotchiSequenceController in the change process (to decouple one class from this binder)
    /// </summary>
    /// <param name="tamaGo"></param>
    public void Setup(GameObject tamaGo)
    {
      BindTamaGameObjectToTracks(tamaGo);
    }

    /// <summary>
    /// Has to run before playback so the tracks have targets; nothing is bound when both bind flags
    /// are false.
    /// </summary>
    public void PreparePlay()
    {
      if (bindSpecificTamagotchi)
      {
        var tamagotchiGO = BindTamagotchiID(specificTamagotchiID);
        if (useThisAsSpeechOrigin && SpeechBubbleOverlay.Instance != null)
        {
          SpeechBubbleOverlay.Instance.SetOrigin(tamagotchiGO.GetComponent<TamagotchiBehaviour>());
        }
      }
      else if (bindActiveTamagotchi)
      {
        var activeTamaGameObject = ActiveTamagotchiVisual.Instance.TamagotchiBehaviour.gameObject;
        BindTamaGameObjectToTracks(activeTamaGameObject);
        // The object is bound first and then moved under this object, and ClearBinding moves it
        // back to ActiveTamagotchiVisual.
        activeTamaGameObject.transform.SetParent(transform, false);
        if (resetTransform)
          activeTamaGameObject.transform.ResetLocal();
      }
    }

    /// <summary>
    /// Keeps the editor test ID in sync with the specific ID while that option is set.
    /// </summary>
    private void OnValidate()
    {
      if (bindSpecificTamagotchi)
        editorTamagotchiID = specificTamagotchiID;
    }
  }
}
