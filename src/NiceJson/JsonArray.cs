/*
 * Keeps values in insertion order and writes them as compact JSON, joined by commas with no
 * spaces, so an empty list gives [] and a list of 1 and 2 gives [1,2].
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace NiceJson
{
	/// <summary>
	/// An ordered list of JSON values.
	/// </summary>
	[Serializable]
	public class JsonArray : JsonNode
	{
		private List<JsonNode> m_list = new List<JsonNode>();

		public void Add(JsonNode value)
		{
			m_list.Add(value);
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

				stringBuilder.Append(m_list[i].ToJsonString());
			}

			stringBuilder.Append(']');

			return stringBuilder.ToString();
		}
	}
}
