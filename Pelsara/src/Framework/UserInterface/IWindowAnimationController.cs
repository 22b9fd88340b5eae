/*
 * Plays window show and hide animations, reporting completion by callback; Hide can run instantly.
 */
using System;

namespace Pelsara.Framework.UserInterface {
  public interface IWindowAnimationController {
    bool WaitForCompletion { get; }

    void Show(Action onCompleteCallback);

    void Hide(bool instantly, Action onCompleteCallback = null);

    bool CanTrigger();
  }
}
