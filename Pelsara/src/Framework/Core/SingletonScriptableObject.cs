using UnityEngine;

namespace Pelsara.Framework.Core {
  /// <summary>
  /// A settings asset of which the game ships one, kept in a Resources folder under the type's name.
  /// </summary>
  public abstract class SingletonScriptableObject<T> : ScriptableObject where T : SingletonScriptableObject<T> {
    static T instance;

    public static T Instance {
      get {
        if (instance == null) {
          instance = Resources.Load<T>(typeof(T).Name);
          if (instance == null) Debug.LogError("No " + typeof(T).Name + " asset in a Resources folder");
        }
        return instance;
      }
    }
  }
}
