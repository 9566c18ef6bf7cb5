namespace Telretor
{
	/// <summary>
	/// Random draws and small number helpers. Integer ranges include both ends.
	/// </summary>
	public static class Math
	{
		#region Random

		public static int Random(int min, int max)
		{
			return UnityEngine.Random.Range(min, max + 1);
		}

		/// <summary>
		/// One of min, min + step, min + 2 * step, ... up to max; 10..50 by 10 gives 10, 20, 30, 40 or 50.
		/// </summary>
		public static int Random(int min, int max, int step)
		{
			return min + Random(0, (max - min) / step) * step;
		}

		public static float Random(float min, float max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		public static double Random(double min, double max)
		{
			return min + UnityEngine.Random.value * (max - min);
		}

		/// <summary>
		/// True with the given chance in percent: Probably(70) is true seven times in ten.
		/// </summary>
		public static bool Probably(double percent)
		{
			return UnityEngine.Random.value * 100 < percent;
		}

		public static bool Probably()
		{
			return Probably(50);
		}

		#endregion

		#region Numbers

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		/// <summary>
		/// The ordinal suffix of a place: 1 "st", 2 "nd", 3 "rd", 11 to 13 and the rest "th".
		/// </summary>
		public static string Position(int position)
		{
			if (position % 100 >= 11 && position % 100 <= 13)
			{
				return "th";
			}

			switch (position % 10)
			{
				case 1:
					return "st";
				case 2:
					return "nd";
				case 3:
					return "rd";
				default:
					return "th";
			}
		}

		#endregion
	}
}
