using UnityEngine;

namespace NiceJson
{
	/// <summary>
	/// Wraps a single JSON scalar value: a string, bool, number or null.
	/// </summary>
	[System.Serializable]
	public class JsonBasic : JsonNode
	{
		private object m_value;

		public JsonBasic(object value)
		{
			m_value = value;
		}

		public object ValueObject
		{
			get
			{
				return m_value;
			}
		}

		public override string ToString()
		{
            return m_value == null ? STRING_LITERAL_NULL : m_value.ToString();
		}

		public override string ToJsonString()
		{
			if (m_value == null)
				return STRING_LITERAL_NULL;
			
			var stringValue = m_value as string;
			if (stringValue != null)
			{
				return '"' + EscapeString(stringValue) + '"';
			}

			// Only a boxed bool matches here; every other value falls through to its own
			// ToString().
			var boolValue = m_value as bool?;
			if (boolValue != null)
			{
				if (boolValue.Value)
					return STRING_LITERAL_TRUE;
				else
					return STRING_LITERAL_FALSE;
			}

			// Numbers and any other values are written as their invariant text, so a decimal point
			// stays a point whatever the device's locale.
			return System.Convert.ToString(m_value, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
