/*
 * Picks one array element at random through Math.Random and leaves the array unchanged.
 */
namespace Telretor {
	public static class Array_Random {
		public static T Random<T>(this T[] array) {
			return array[Math.Random(0, array.Length - 1)];
		}
	}
}
