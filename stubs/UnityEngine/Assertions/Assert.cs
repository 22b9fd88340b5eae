// Stand-in for Unity's UnityEngine.Assertions.Assert (engine: not rebuilt; only the switch the project sets).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions;
    }
}
