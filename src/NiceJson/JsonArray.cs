using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace NiceJson
{
	/// <summary>
	/// An ordered list of JSON values.
	/// </summary>
	[Serializable]
	public class JsonArray : JsonNode, IEnumerable<JsonNode>
	{
		private List<JsonNode> m_list = new List<JsonNode>();

		public JsonArray()
		{
		}

		public JsonNode this[int index]
		{
			get
			{
				return m_list[index];
			}
			set
			{
				m_list[index] = value;
			}
		}

		public void Add(JsonNode value)
		{
			m_list.Add(value);
		}

		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		public IEnumerator<JsonNode> GetEnumerator()
		{
			return m_list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToJsonString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append('[');

			for (int i = 0; i < m_list.Count; i++)
			{
				if (i > 0)
				{
					stringBuilder.Append(',');
				}

				// A null element is written as the JSON null literal.
				if (m_list[i] != null)
				{
					stringBuilder.Append(m_list[i].ToJsonString());
				}
				else
				{
					stringBuilder.Append(STRING_LITERAL_NULL);
				}
			}

			stringBuilder.Append(']');

			return stringBuilder.ToString();
		}
	}
}
