namespace Pelsara.MTF.General
{
    /// <summary>
    /// Marks a type whose single instance is reached and awaited through its static Instance and
    /// WaitFor(Action) rather than through the ServiceLocator.
    /// </summary>
    public interface ISingleton
    {
    }
}
