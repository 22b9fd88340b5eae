/*
 * Returns a localization parameter value as an object each time it is invoked.
 */
namespace Pelsara.Localizations {
	public delegate object LocalizationParameterDelegate();	
}
