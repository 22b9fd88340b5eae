namespace Pelsara.Framework.ResourceAssets.Loading {
  /// <summary>
  /// Interface to be implemented by any component that needs to load resource assets.
  /// </summary>
  public interface ILoadableWithDependencies:ILoadable {
    /// <summary>
    /// Currently the loader checks for this Interface specifically.
    /// But in case of future expansion outside of the ResourceLoader context, this interface could be used to
    /// add customized 'Load'-behaviours.
    /// 
    /// This is also a necessary evil because implementing something like a CustomLoader component may differ 
    /// too much from the custom editor perspective which should be supported, or otherwise has to be done through reflection
    ///     If LoaderType == Custom: then find all MonoBehaviours implementing ILoadable and add to list.
    /// </summary>
    ILoadable[] LoadingDependencies { get; }
  }
}
