/*
 * Shuffles the list in place by swapping each slot, from the last one down, with a random index; a
 * list with fewer than two items stays unchanged.
 */
using System.Collections.Generic;

namespace Telretor {
	public static class List_Shuffle {
		public static void Shuffle<T>(this List<T> list) {
			int count = list.Count;
			while (count > 1) {
				int swap = Math.Random(0, count -= 1);
				var value = list[count];
				list[count] = list[swap];
				list[swap] = value;
			}
		}
	}
}
