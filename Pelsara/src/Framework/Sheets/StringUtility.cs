using System.Linq;

namespace Pelsara.Framework.Sheets
{
	public static class StringUtility
	{
		// Remove any character except letters, numbers, or spaces from the given string.
		// Capitalize the first letter of ever word in the given string.
		// Concatenate the result.
		// If the result starts with a number insert an underscore before it.
		// Lower case the first character of the result.
		// If the result is "event", rename it to "_event".
		// Return the result.
		public static string ToFieldIdentifier(this string _string)
		{
			if (string.IsNullOrEmpty(_string))
			{
				return string.Empty;
			}

			var strippedSymbols = _string
								.Select(c => char.IsLetterOrDigit(c) ? c.ToString() : " ")
								.ToArray();
			var strippedSymbolsString = string.Concat(strippedSymbols);
			// Runs of symbols and spaces collapse, so "a--b" and "a b" both give the tokens "a"
			// and "b".
			var tokens = strippedSymbolsString.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			var firstUpper = tokens.Select(FirstToUpper).ToArray();
			var identifier = string.Concat(firstUpper);

			// Identifiers cannot start with a digit. Example: "2nd place!" gives tokens "2nd" and
			// "place", joined as "2NdPlace", then "_2NdPlace"; FirstToLower turns it into
			// "_2ndPlace".
			if (identifier.Length > 0 && char.IsNumber(identifier[0]))
			{
				identifier = "_" + identifier;
			}

			identifier = identifier.FirstToLower();

			// "event" is a C# keyword, so it cannot stand as a bare field name.
			if (identifier == "event")
			{
				identifier = "_event";
			}

			return identifier;
		}

        // Remove any character except letters, numbers, or spaces from the given string.
        // Capitalize the first letter of ever word in the given string.
        // Concatenate the result.
        // If the result starts with a number insert an underscore before it.
        // Capitalize the first character of the result.
        // Return the result.
        public static string ToPropertyIdentifier(this string _string)
		{
			if (string.IsNullOrEmpty(_string))
			{
				return string.Empty;
			}

			var strippedSymbols = _string
								.Select(c => char.IsLetterOrDigit(c) ? c.ToString() : " ")
								.ToArray();
			var strippedSymbolsString = string.Concat(strippedSymbols);
			var tokens = strippedSymbolsString.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			var firstUpper = tokens.Select(FirstToUpper).ToArray();
			var identifier = string.Concat(firstUpper);

			if (identifier.Length > 0 && char.IsNumber(identifier[0]))
			{
				identifier = "_" + identifier;
			}

			return identifier.FirstToUpper();
		}

		// Upper cases the first letter in the string.
		// Return the result.
		public static string FirstToUpper( this string value )
			{
			if( value.Length == 0 ) return value;
			if( value.Length == 1 ) return value.ToUpper();

			int firstLetterIndex = FindFirstLetterIndex(value);
			// Everything up to and including the first letter is upper-cased, so leading digits or
			// underscores stay and the letter after them changes: "2nd" becomes "2Nd".
			return value.Substring(0,firstLetterIndex).ToUpper() + value.Substring(firstLetterIndex);
			}

		// Lower cases the first letter in the string.
		// Return the result.
		public static string FirstToLower( this string value )
			{
			if( value.Length == 0 ) return value;
			if( value.Length == 1 ) return value.ToLower();

			int firstLetterIndex = FindFirstLetterIndex(value);
			return value.Substring(0,firstLetterIndex).ToLower() + value.Substring(firstLetterIndex);
			}

		// Loop through the characters in the string.
		// If the current character is a letter, stop.
		// Increment index.
		// Return index.
		static int FindFirstLetterIndex( string value )
			{
			int index = 0;
			while ( index < value.Length && !char.IsLetter( value[index] ) ) index++;
			// The index returned is one past the first letter, so Substring(0, index) includes it;
			// with no letter it equals the full length.
			if ( index < value.Length ) index++;

			return index;
			}
	}
}
