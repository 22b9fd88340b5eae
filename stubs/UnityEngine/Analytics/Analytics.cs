// Stand-in for Unity's UnityEngine.Analytics (engine service: not reached; keeps the user gender it is told).
namespace UnityEngine.Analytics
{
    public enum Gender
    {
        Male,
        Female,
        Unknown
    }

    public static class Analytics
    {
        public static Gender UserGender { get; private set; } = Gender.Unknown;

        public static void SetUserGender(Gender gender) { UserGender = gender; }
    }
}
