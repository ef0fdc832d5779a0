/*
 * Provides string extension methods: character reversal, a null-or-empty shorthand, and changing
 * the case of the first character.
 */
namespace Extensions
{
    public static class StringExt
    {
        /// <summary>
        /// Reverses UTF-16 chars one by one, so "abc" becomes "cba". A null receiver throws.
        /// </summary>
        public static string Reverse(this string s)
        {
            var charArray = s.ToCharArray();
            Array.Reverse(charArray);

            return new string(charArray);
        }

        public static bool IsNoE(this string input)
        {
            return string.IsNullOrEmpty(input);
        }

        public static string FirstLetterLowerCase(this string str)
        {
            if (IsNoE(str) || char.IsLower(str, 0))
            {
                return str;
            }

            // Lowercases with the invariant culture, so "Hello" becomes "hello" on any machine.
            char charToChange = char.ToLowerInvariant(str[0]);

            return charToChange + str.Substring(1);
        }

        public static string FirstLetterUpperCase(this string str)
        {
            if (IsNoE(str) || char.IsUpper(str, 0))
            {
                return str;
            }

            char charToChange = char.ToUpperInvariant(str[0]);

            return charToChange + str.Substring(1);
        }
        
        public static string ToLowerFirst(this string source)
        {
            // Whitespace-only input is returned as is. Unlike FirstLetterLowerCase, this method
            // uses the current culture.
            if (string.IsNullOrWhiteSpace(source))
                return source;

            var chars = source.ToCharArray();
            chars[0] = char.ToLower(chars[0]);
            return new string(chars);
        }
    }
}
