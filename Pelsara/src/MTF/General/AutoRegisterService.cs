/*
 * Base for MonoBehaviours that put themselves in the ServiceLocator under ServiceType on Awake and
 * remove that entry on OnDestroy, but only while autoRegisterService is set.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.MTF.General
{
  public abstract class AutoRegisterService<ServiceType> : MonoBehaviour
  {
    [SerializeField] protected bool autoRegisterService = true;

    protected virtual void Awake()
    {
      if (autoRegisterService)
        ServiceLocator.Instance.RegisterInstance(typeof(ServiceType), this);
    }

    protected virtual void OnDestroy()
    {
      if (autoRegisterService)
        ServiceLocator.Instance.Remove<ServiceType>();
    }
  }
}
