using UnityEngine;

namespace Pelsara.Framework.SubPrefab {
  /// <summary>
  /// Nests a prefab: an instance of it is made as this object's child on Awake (or earlier through
  /// Instantiate) and destroyed by Remove.
  /// </summary>
  public abstract class SubPrefab : MonoBehaviour {
    [SerializeField] private GameObject prefab = null;

    private GameObject instanceObject;

    public GameObject Prefab { get { return prefab; } }
    public GameObject InstanceObject { get { return instanceObject; } }

    protected virtual void Awake() {
      Instantiate();
    }

    /// <summary>
    /// Makes the instance unless it exists or no prefab is set.
    /// </summary>
    public void Instantiate() {
      if (instanceObject != null || prefab == null) {
        return;
      }
      instanceObject = Object.Instantiate(prefab, transform, false);
      instanceObject.name = prefab.name;
      RefreshInstance();
      OnInstantiate();
    }

    public void Remove() {
      if (instanceObject == null) {
        return;
      }
      Destroy(instanceObject);
      instanceObject = null;
      RefreshInstance();
    }

    internal abstract void RefreshInstance();

    /// <summary>
    /// Called once the instance exists, for subclasses to pass their settings on to it.
    /// </summary>
    protected virtual void OnInstantiate() {
    }
  }

  /// <summary>
  /// A sub prefab whose Instance is the T on the prefab instance's root (or the instance itself when
  /// T is GameObject); null until instantiated.
  /// </summary>
  public class SubPrefab<T> : SubPrefab where T : Object {
    private T instance;

    public T Instance { get { return instance; } }

    internal override void RefreshInstance() {
      GameObject instanceObject = InstanceObject;
      if (instanceObject == null) {
        instance = null;
      } else if (typeof(T) == typeof(GameObject)) {
        instance = instanceObject as T;
      } else {
        instance = instanceObject.GetComponent(typeof(T)) as T;
      }
    }

    /// <summary>
    /// Editor check: the prefab must carry a T on its root.
    /// </summary>
    protected virtual void OnValidate() {
      if (Prefab != null && typeof(T) != typeof(GameObject) && Prefab.GetComponent(typeof(T)) == null) {
        Debug.LogWarning(name + ": prefab " + Prefab.name + " has no " + typeof(T).Name);
      }
    }
  }
}
