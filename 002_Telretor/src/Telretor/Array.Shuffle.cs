/*
 * Shuffles the array in place by swapping each slot, from the last one down, with a randomly drawn
 * index.
 */
namespace Telretor {
	public static class Array_Shuffle {
		public static void Shuffle<T>(this T[] array) {
			int count = array.Length;
			while (count > 1) {
				int swap = Math.Random(0, count -= 1);
				var value = array[count];
				array[count] = array[swap];
				array[swap] = value;
			}
		}
	}
}
