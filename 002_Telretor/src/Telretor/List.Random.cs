/*
 * Picks one list element at random through Math.Random and leaves the list unchanged.
 */
using System.Collections.Generic;

namespace Telretor {
	public static class List_Random {
		public static T Random<T>(this List<T> list) {
			return list[Math.Random(0, list.Count - 1)];
		}
	}
}
