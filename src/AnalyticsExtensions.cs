/*
 * Chainable helpers that write into a dictionary or list and return that same collection for
 * further calls.
 */
using System.Collections.Generic;

public static class AnalyticsExtensions
{
	public static Dictionary<T, U> SetParam<T, U>(this Dictionary<T, U> dic, T key, U value)
	{
		dic[key] = value;
		return dic;
	}

	public static List<T> AddElement<T>(this List<T> list, T element)
	{
		list.Add(element);
		return list;
	}
}
