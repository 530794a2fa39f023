/*
 * Masks the listed words with asterisks of the same length, matching whole words regardless of
 * case.
 */
using System.Text.RegularExpressions;

public static class ProfanityFilter
{
	static readonly string[] words = { "damn", "crap", "hell" };

	public static string ScrubInput(string text)
	{
		foreach( string word in words )
			text = Regex.Replace(text, "\\b" + word + "\\b", new string('*', word.Length), RegexOptions.IgnoreCase);
		return text;
	}
}
