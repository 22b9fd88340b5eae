/*
 * Lets a renderer instance release itself by calling SnapshotSystem.Release on it.
 */
namespace Pelsara.MTF.Snapshots
{
    public static class IRendererInstanceExtensions
    {    
        public static void Release(this IRendererInstance instance)
        {        
            SnapshotSystem.Release(instance);
        }
    }
}
