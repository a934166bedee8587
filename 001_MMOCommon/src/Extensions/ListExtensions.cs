/*
 * Casts each element to T, drops null results, and returns null when the list itself is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace MMO.Common.Extensions
{
	public static class ListExtensions
	{
		public static List<T> SafeCastList<V, T>(this List<V> list) where T : V
		{
			return list?.Select(v => (T) v)
				.Where(obj => obj != null)
				.ToList();
		}
	}
}
