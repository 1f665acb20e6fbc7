/*
 * A recursive-descent parser turns JSON text into a tree of JsonObject, JsonArray and JsonBasic
 * nodes by moving one index through the string by ref. Each Parse method starts at its value's
 * first character and leaves the index just past that value. The conversion operators take the
 * scalar inside a JsonBasic and convert it with the invariant culture. EscapeString gives
 * JSON-escaped string contents without the surrounding quotes.
 */
using System;
using System.Globalization;
using System.Text;

namespace NiceJson
{
	/// <summary>
	/// Base of every JSON value: objects, arrays and scalars. Holds the parser and the conversions
	/// between JSON values and plain C# values.
	/// </summary>
	[Serializable]
	public abstract class JsonNode
	{
		protected const string STRING_LITERAL_NULL = "null";
		protected const string STRING_LITERAL_TRUE = "true";
		protected const string STRING_LITERAL_FALSE = "false";

		public abstract string ToJsonString();

		/// <summary>
		/// Reaches the object's own indexer; a node that is not an object throws InvalidCastException.
		/// </summary>
		public JsonNode this[string key]
		{
			get
			{
				return ((JsonObject)this)[key];
			}
		}

		/// <summary>
		/// False for a node that is not an object.
		/// </summary>
		public bool ContainsKey(string key)
		{
			var jsonObject = this as JsonObject;
			return jsonObject != null && jsonObject.ContainsKey(key);
		}

		protected static string EscapeString(string value)
		{
			// A null value throws here when Length is read.
			StringBuilder stringBuilder = new StringBuilder(value.Length + 2);
			foreach (char c in value)
			{
				switch (c)
				{
					case '"':
						stringBuilder.Append("\\\"");
						break;
					case '\\':
						stringBuilder.Append("\\\\");
						break;
					case '\b':
						stringBuilder.Append("\\b");
						break;
					case '\f':
						stringBuilder.Append("\\f");
						break;
					case '\n':
						stringBuilder.Append("\\n");
						break;
					case '\r':
						stringBuilder.Append("\\r");
						break;
					case '\t':
						stringBuilder.Append("\\t");
						break;
					default:
						if (c < ' ')
						{
							stringBuilder.Append("\\u");
							stringBuilder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						}
						else
						{
							// Everything from space up, non-ASCII included, is written as it is;
							// '/' is not escaped.
							stringBuilder.Append(c);
						}
						break;
				}
			}
			return stringBuilder.ToString();
		}

		#region Conversions

		public static implicit operator JsonNode(string value)
		{
			return new JsonBasic(value);
		}

		/// <summary>
		/// A string value as it is; any other scalar as its invariant text; JSON null as null.
		/// </summary>
		public static explicit operator string(JsonNode node)
		{
			object value = BasicValue(node);
			// For example a long 42 gives "42", a double 1.5 gives "1.5" and true gives "True", as
			// Convert.ToString writes booleans.
			return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static explicit operator int(JsonNode node)
		{
			// JSON null gives 0 and true gives 1; a string is parsed, a double is rounded to even
			// on ties (2.5 gives 2), and a long beyond int range throws OverflowException.
			return Convert.ToInt32(BasicValue(node), CultureInfo.InvariantCulture);
		}

		public static explicit operator float(JsonNode node)
		{
			// JSON null gives 0; a long beyond float's 24-bit mantissa loses precision.
			return Convert.ToSingle(BasicValue(node), CultureInfo.InvariantCulture);
		}

		private static object BasicValue(JsonNode node)
		{
			var basic = node as JsonBasic;
			// A null node also fails here and appears as null in the message.
			if (basic == null)
				throw new InvalidCastException("JSON node is not a scalar value: " + (node == null ? STRING_LITERAL_NULL : node.GetType().Name));

			return basic.ValueObject;
		}

		#endregion

		#region Parser

		/// <summary>
		/// Objects become JsonObject, arrays JsonArray, everything else JsonBasic (string, long,
		/// double, bool or null). Throws FormatException on malformed text.
		/// </summary>
		public static JsonNode ParseJsonString(string jsonString)
		{
			int index = 0;
			// ParseValue skips leading whitespace and the next line skips trailing whitespace, so
			// " {} " parses while "{} x" throws; an empty string fails with "unexpected end" at 0.
			JsonNode node = ParseValue(jsonString, ref index);
			SkipWhitespace(jsonString, ref index);
			if (index < jsonString.Length)
				throw ParseError(index, "unexpected text after the value");

			return node;
		}

		private static JsonNode ParseValue(string json, ref int index)
		{
			SkipWhitespace(json, ref index);
			if (index >= json.Length)
				throw ParseError(index, "unexpected end");

			// The first character decides the kind; literals are checked in full, so "tru" or
			// "nul" fails in ExpectLiteral.
			char c = json[index];
			switch (c)
			{
				case '{':
					return ParseObject(json, ref index);
				case '[':
					return ParseArray(json, ref index);
				case '"':
					return new JsonBasic(ParseString(json, ref index));
				case 't':
					ExpectLiteral(json, ref index, STRING_LITERAL_TRUE);
					return new JsonBasic(true);
				case 'f':
					ExpectLiteral(json, ref index, STRING_LITERAL_FALSE);
					return new JsonBasic(false);
				case 'n':
					ExpectLiteral(json, ref index, STRING_LITERAL_NULL);
					return new JsonBasic(null);
				default:
					// A leading '+' or '.' does not start a number and falls through to the error.
					if (c == '-' || (c >= '0' && c <= '9'))
						return ParseNumber(json, ref index);

					throw ParseError(index, "unexpected character '" + c + "'");
			}
		}

		private static JsonObject ParseObject(string json, ref int index)
		{
			var jsonObject = new JsonObject();
			index++; // '{'
			// Handles {} and { } right after the brace, before any key is read.
			if (TryClose(json, ref index, '}'))
				return jsonObject;

			while (true)
			{
				// Keys must be quoted strings, so a trailing comma as in {"a":1,} fails here on
				// '}'.
				string key = ParseString(json, ref index);
				Expect(json, ref index, ':');

				// A repeated key keeps the last value.
				jsonObject[key] = ParseValue(json, ref index);

				if (TryClose(json, ref index, '}'))
					return jsonObject;
				// Anything other than ',' or '}' after a value throws here, as in {"a":1 "b":2}.
				Expect(json, ref index, ',');
			}
		}

		private static JsonArray ParseArray(string json, ref int index)
		{
			var jsonArray = new JsonArray();
			index++; // '['
			// [] gives an empty array, while [1,] fails in the next ParseValue on ']'.
			if (TryClose(json, ref index, ']'))
				return jsonArray;

			while (true)
			{
				jsonArray.Add(ParseValue(json, ref index));

				if (TryClose(json, ref index, ']'))
					return jsonArray;
				Expect(json, ref index, ',');
			}
		}

		/// <summary>
		/// Steps past the closing character when it comes next.
		/// </summary>
		private static bool TryClose(string json, ref int index, char close)
		{
			SkipWhitespace(json, ref index);
			// At the end of the text it returns false instead of throwing, so for "[1" the
			// following Expect reports the missing ','.
			if (index >= json.Length || json[index] != close)
				return false;

			index++;
			return true;
		}

		private static void Expect(string json, ref int index, char expected)
		{
			SkipWhitespace(json, ref index);
			if (index >= json.Length || json[index] != expected)
				throw ParseError(index, "expected '" + expected + "'");

			index++;
		}

		private static string ParseString(string json, ref int index)
		{
			Expect(json, ref index, '"');
			StringBuilder stringBuilder = new StringBuilder();

			while (index < json.Length)
			{
				// Characters other than the quote and backslash, raw newlines and control
				// characters included, are kept as they are.
				char c = json[index++];
				if (c == '"')
					return stringBuilder.ToString();

				if (c != '\\')
				{
					stringBuilder.Append(c);
					continue;
				}

				// A backslash as the last character leaves the loop for the unterminated-string
				// error.
				if (index >= json.Length)
					break;

				char escaped = json[index++];
				switch (escaped)
				{
					case '"':
						stringBuilder.Append('"');
						break;
					case '\\':
						stringBuilder.Append('\\');
						break;
					case '/':
						stringBuilder.Append('/');
						break;
					case 'b':
						stringBuilder.Append('\b');
						break;
					case 'f':
						stringBuilder.Append('\f');
						break;
					case 'n':
						stringBuilder.Append('\n');
						break;
					case 'r':
						stringBuilder.Append('\r');
						break;
					case 't':
						stringBuilder.Append('\t');
						break;
					case 'u':
						int code;
						if (index + 4 > json.Length ||
							!int.TryParse(json.Substring(index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						{
							throw ParseError(index, "bad \\u escape");
						}
						stringBuilder.Append((char)code);
						// index moves past the digits only after the check, so the error above
						// points at the first digit.
						index += 4;
						break;
					default:
						// index - 1 points back at the escape letter itself.
						throw ParseError(index - 1, "bad escape '\\" + escaped + "'");
				}
			}

			throw ParseError(index, "unterminated string");
		}

		/// <summary>
		/// Takes the run of number characters after the sign or first digit; a whole number that
		/// fits becomes a long, any other number a double.
		/// </summary>
		private static JsonBasic ParseNumber(string json, ref int index)
		{
			int start = index++;
			// The run is gathered loosely, so text such as 1-2 or 1.2.3 is taken whole and then
			// rejected by both TryParse calls.
			while (index < json.Length && "0123456789.eE+-".IndexOf(json[index]) >= 0)
			{
				index++;
			}

			string text = json.Substring(start, index - start);

			long longValue;
			// "42" and "-7" become longs; "9223372036854775808" overflows long and "1e3" has an
			// exponent, so both go on to become doubles.
			if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out longValue))
				return new JsonBasic(longValue);

			double doubleValue;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue))
				return new JsonBasic(doubleValue);

			throw ParseError(start, "bad number '" + text + "'");
		}

		private static void ExpectLiteral(string json, ref int index, string literal)
		{
			// CompareOrdinal compares only the characters that remain, so a cut-off "tr" at the
			// end differs and throws, while "truex" passes here and the x fails in the caller.
			if (string.CompareOrdinal(json, index, literal, 0, literal.Length) != 0)
				throw ParseError(index, "expected '" + literal + "'");

			index += literal.Length;
		}

		private static void SkipWhitespace(string json, ref int index)
		{
			// char.IsWhiteSpace also accepts characters beyond JSON's four whitespace characters,
			// such as the non-breaking space.
			while (index < json.Length && char.IsWhiteSpace(json[index]))
			{
				index++;
			}
		}

		private static FormatException ParseError(int index, string message)
		{
			// The index counts characters from 0 in the whole input.
			return new FormatException("Invalid JSON at " + index + ": " + message);
		}

		#endregion
	}
}
