using System.Text;

namespace Helpers
{
	public static class Text
	{
		// Danish letters and the ASCII pairs that stand for them in file names ("understoetter").
		private const string DANISH = "æøåÆØÅ";
		private static readonly string[] PAIRS = new string[] { "ae", "oe", "aa", "Ae", "Oe", "Aa" };
		private const string UNSAFE = "/\\:*?\"<>|";

		/// <summary>
		/// Makes a name safe for files: æ ø å Æ Ø Å become ae oe aa Ae Oe Aa, any other non-ASCII or
		/// file-unsafe character becomes ~uXXXX (its UTF-16 code), and a literal pair that would read
		/// back as a Danish letter gets a ~ between its letters. A name that is already ASCII-safe is
		/// returned as it is, so applying it again changes nothing. ASCIIToUTF8 turns the result back.
		/// </summary>
		public static string UTF8ToASCII(string text)
		{
			if(IsASCIISafe(text)) return text;

			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < text.Length; i++) {
				char c = text[i];
				int danish = DANISH.IndexOf(c);
				if(danish >= 0) {
					builder.Append(PAIRS[danish]);
				} else if(!IsSafe(c) || c == '~') {
					AppendEscaped(builder, c);
				} else if(i + 1 < text.Length && IsPair(c, text[i + 1])) {
					builder.Append(c).Append('~').Append(text[i + 1]);
					i++;
				} else if(i + 1 < text.Length && DANISH.IndexOf(text[i + 1]) >= 0 && IsPair(c, PAIRS[DANISH.IndexOf(text[i + 1])][0])) {
					AppendEscaped(builder, c);
				} else {
					builder.Append(c);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Reads back what UTF8ToASCII wrote; pairs such as "oe" in plain ASCII text become Danish letters.
		/// </summary>
		public static string ASCIIToUTF8(string text)
		{
			StringBuilder builder = new StringBuilder();
			int i = 0;
			while(i < text.Length) {
				int code;
				if(text[i] == '~' && i + 6 <= text.Length && text[i + 1] == 'u' && TryParseHex(text.Substring(i + 2, 4), out code)) {
					builder.Append((char)code);
					i += 6;
				} else if(i + 2 < text.Length && text[i + 1] == '~' && IsPair(text[i], text[i + 2])) {
					builder.Append(text[i]).Append(text[i + 2]);
					i += 3;
				} else if(i + 1 < text.Length && IsPair(text[i], text[i + 1])) {
					builder.Append(DANISH[System.Array.IndexOf(PAIRS, text.Substring(i, 2))]);
					i += 2;
				} else {
					builder.Append(text[i]);
					i++;
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Cuts the text to at most length characters.
		/// </summary>
		public static string Truncate(string text, int length)
		{
			return text.Length > length ? text.Substring(0, length) : text;
		}

		/// <summary>
		/// Wraps the text into lines of at most lineLength characters, breaking at spaces. A word
		/// longer than a line gets a line of its own. Existing line breaks stay.
		/// </summary>
		public static string AddLineBreaks(string text, int lineLength)
		{
			string[] lines = SplitAtLineBreaks(text);
			StringBuilder builder = new StringBuilder();
			for(int l = 0; l < lines.Length; l++) {
				if(l > 0) builder.Append('\n');
				int lineStart = builder.Length;
				string[] words = lines[l].Split(' ');
				for(int w = 0; w < words.Length; w++) {
					if(w > 0) {
						if(builder.Length - lineStart + 1 + words[w].Length > lineLength) {
							builder.Append('\n');
							lineStart = builder.Length;
						} else {
							builder.Append(' ');
						}
					}
					builder.Append(words[w]);
				}
			}
			return builder.ToString();
		}

		public static string[] SplitAtLineBreaks(string text)
		{
			return text.Split(new string[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.None);
		}

		private static bool IsSafe(char c)
		{
			return c >= ' ' && c <= '~' && UNSAFE.IndexOf(c) < 0;
		}

		private static bool IsASCIISafe(string text)
		{
			for(int i = 0; i < text.Length; i++) {
				if(!IsSafe(text[i])) return false;
			}
			return true;
		}

		private static bool IsPair(char a, char b)
		{
			for(int i = 0; i < PAIRS.Length; i++) {
				if(PAIRS[i][0] == a && PAIRS[i][1] == b) return true;
			}
			return false;
		}

		private static void AppendEscaped(StringBuilder builder, char c)
		{
			builder.Append("~u").Append(((int)c).ToString("X4"));
		}

		private static bool TryParseHex(string hex, out int code)
		{
			code = 0;
			for(int i = 0; i < hex.Length; i++) {
				int digit = "0123456789ABCDEF".IndexOf(hex[i]);
				if(digit < 0) return false;
				code = code * 16 + digit;
			}
			return true;
		}
	}
}
