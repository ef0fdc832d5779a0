/*
 * String extension helpers for reversing text and for changing the case of the first character
 * without failing on null or empty input.
 */
namespace Sellerix.Storage.Tool.Extensions;

public static class StringExt
{
    /// <summary>
    /// Reverses the string.
    /// </summary>
    /// <param name="s">The string to reverse.</param>
    /// <returns>A reversed string.</returns>
    public static string Reverse(this string s)
    {
        // A null string throws NullReferenceException here, since nothing checks for it.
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
        // Null or empty input, or a first character that is already lowercase, is returned
        // unchanged. Otherwise "Name" becomes "name", using invariant-culture casing.
        if (IsNoE(str) || char.IsLower(str, 0))
            return str;

        return char.ToLowerInvariant(str[0]) + str.Substring(1);
    }

    public static string FirstLetterUpperCase(this string str)
    {
        if (IsNoE(str) || char.IsUpper(str, 0))
            return str;

        return char.ToUpperInvariant(str[0]) + str.Substring(1);
    }

    /// <summary>
    /// Unlike FirstLetterLowerCase, whitespace-only input is also returned as is, and the first
    /// character is lowered with the current culture. An already lowercase first character is
    /// simply rebuilt unchanged.
    /// </summary>
    public static string ToLowerFirst(this string source)
    {
        if (string.IsNullOrWhiteSpace(source))
        {
            return source;
        }

        var chars = source.ToCharArray();
        chars[0] = char.ToLower(chars[0]);

        return new string(chars);
    }
}
