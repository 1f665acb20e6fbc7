/*
 * A JSON object node backed by a string-keyed dictionary, with dictionary-style access and
 * serialization to JSON text. Enumeration yields the key/value pairs. ToJsonString writes each
 * entry by asking the child node for its own text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace NiceJson
{
	[System.Serializable]
	public class JsonObject : JsonNode, IEnumerable
	{
		private Dictionary<string, JsonNode> m_dictionary = new Dictionary<string, JsonNode>();

		public JsonObject()
		{
		}

		public Dictionary<string, JsonNode>.KeyCollection Keys
		{
			get
			{
				return m_dictionary.Keys;
			}
		}

		public Dictionary<string, JsonNode>.ValueCollection Values
		{
			get
			{
				return m_dictionary.Values;
			}
		}

		/// <summary>
		/// Reading a missing key throws KeyNotFoundException. Setting overwrites an existing key,
		/// unlike Add, which throws on a duplicate.
		/// </summary>
		public JsonNode this[string key]
		{
			get
			{
				return m_dictionary[key];
			}
			set
			{
				m_dictionary[key] = value;
			}
		}

		public void Add(string key, JsonNode value)
		{
			m_dictionary.Add(key, value);
		}

		public bool Remove(string key)
		{
			return m_dictionary.Remove(key);
		}

		public bool ContainsKey(string key)
		{
			return m_dictionary.ContainsKey(key);
		}

		public bool ContainsValue(JsonNode value)
		{
			return m_dictionary.ContainsValue(value);
		}

		public void Clear()
		{
			m_dictionary.Clear();
		}

		public int Count
		{
			get
			{
				return m_dictionary.Count;
			}
		}

		/// <summary>
		/// Yields KeyValuePair&lt;string, JsonNode&gt; entries typed as object, so foreach callers
		/// must cast.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (var jsonKeyValue in m_dictionary)
			{
				yield return jsonKeyValue;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToJsonString()
		{
			if (m_dictionary == null)
				return STRING_LITERAL_NULL;

			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append('{');

			// Entries are written in dictionary enumeration order, and a null child is written as
			// the null literal.
			foreach (string key in m_dictionary.Keys)
			{
				stringBuilder.Append('\"');
				stringBuilder.Append(EscapeString(key));
				stringBuilder.Append('\"');
				stringBuilder.Append(':');
				if (m_dictionary[key] != null)
				{ 
					stringBuilder.Append(m_dictionary[key].ToJsonString());
				}
				else
				{
					stringBuilder.Append(STRING_LITERAL_NULL);
				}
				stringBuilder.Append(',');
			}

			// Removes the comma after the last entry. An empty object leaves '{' as the last
			// character, giving "{}".
			if (stringBuilder[stringBuilder.Length - 1] == ',')
			{
				stringBuilder.Remove(stringBuilder.Length - 1, 1);
			}

			stringBuilder.Append('}');

			return stringBuilder.ToString();
		}
	}
}
