namespace Pelsara.Framework.Utilities
{
    /// <summary>
    /// Plain C# reference checks: unlike == on a UnityEngine.Object, a destroyed object is not null here.
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNull(this object obj)
        {
            return ReferenceEquals(obj, null);
        }

        public static bool IsNotNull(this object obj)
        {
            return !ReferenceEquals(obj, null);
        }
    }
}
