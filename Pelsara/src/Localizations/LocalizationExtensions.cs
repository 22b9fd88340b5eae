/*
 * Lets any string be localized as a key by calling Localization.Localize with its default
 * settings.
 */
namespace Pelsara.Localizations
{
    public static class LocalizationExtensions
    {
        public static string Localize(this string targetString)
        {
            return Localization.Localize(targetString);
        }
    }
}
