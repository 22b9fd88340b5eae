using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

namespace Pelsara.MTF.Timelines
{
  /// <summary>
  /// Plays a timeline scene through the PlayableDirector beside it. The binders on the same object
  /// bind their objects to the tracks right before each play and release them on Clear.
  /// </summary>
  [RequireComponent(typeof(PlayableDirector))]
  public class SequenceController : MonoBehaviour
  {
    private PlayableDirector playableDirector;
    private List<ISequenceBinder> binders;

    public PlayableDirector PlayableDirector
    {
      get
      {
        if (playableDirector == null)
          playableDirector = GetComponent<PlayableDirector>();

        return playableDirector;
      }
    }

    /// <summary>
    /// The director's current time in seconds; a looping timeline starts again from zero.
    /// </summary>
    public float Time => (float)PlayableDirector.time;

    protected IList<ISequenceBinder> Binders
    {
      get
      {
        if (binders == null)
          binders = GetComponents<ISequenceBinder>().ToList();

        return binders;
      }
    }

    /// <summary>
    /// When false, TestInEditor leaves the pet binders to TestInternal.
    /// </summary>
    protected virtual bool UseTamagotchiBindersInEditor => true;

    public IList<T> GetBindersByType<T>() where T : ISequenceBinder
    {
      return Binders.OfType<T>().ToList();
    }

    public T GetBinderByType<T>() where T : ISequenceBinder
    {
      return Binders.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Editor preview: the binders bind their test objects, then the subclass prepares the rest.
    /// </summary>
    public void TestInEditor()
    {
      if (UseTamagotchiBindersInEditor)
      {
        foreach (var binder in Binders)
          binder.TestInEditor();
      }

      TestInternal();
    }

    protected virtual void TestInternal()
    {
    }

    public void Play()
    {
      foreach (var binder in Binders)
        binder.PreparePlay();

      PlayableDirector.Play();
    }

    /// <summary>
    /// Starts somewhere along the timeline, so copies of one looping scene do not move in step.
    /// </summary>
    public void PlayAtRandomStartTime()
    {
      Play();
      PlayableDirector.time = Random.Range(0f, (float)PlayableDirector.duration);
    }

    public void Pause()
    {
      PlayableDirector.Pause();
    }

    public void Resume()
    {
      PlayableDirector.Resume();
    }

    public IEnumerator WaitFor(bool untilEndTime = false)
    {
      return PlayableDirector.WaitFor(untilEndTime);
    }

    public IEnumerator PlayAndWaitFor(bool untilEndTime)
    {
      Play();
      yield return WaitFor(untilEndTime);
    }

    /// <summary>
    /// Stops the timeline and releases what the binders bound.
    /// </summary>
    public void Clear()
    {
      PlayableDirector.Stop();
      foreach (var binder in Binders)
        binder.ClearBinding();

      ClearInternal();
    }

    protected virtual void ClearInternal()
    {
    }

    public virtual void ClearAndDestroy()
    {
      Clear();
      Destroy(gameObject);
    }

    /// <summary>
    /// Copies this sequence under the parent. Track bindings the copy lacks (those to objects
    /// outside the sequence) are set again from this one.
    /// </summary>
    public SequenceController InstantiateWithOverrides(Transform parent)
    {
      var instance = Instantiate(this, parent);
      if (PlayableDirector.playableAsset != null)
      {
        foreach (var output in PlayableDirector.playableAsset.outputs)
        {
          if (instance.PlayableDirector.GetGenericBinding(output.sourceObject) == null)
            instance.PlayableDirector.SetGenericBinding(output.sourceObject, PlayableDirector.GetGenericBinding(output.sourceObject));
        }
      }

      return instance;
    }
  }

  /// <summary>
  /// A sequence that is set up with data of type T before it plays.
  /// </summary>
  public abstract class SequenceController<T> : SequenceController
  {
    public abstract void Setup(T setupData);
  }
}
