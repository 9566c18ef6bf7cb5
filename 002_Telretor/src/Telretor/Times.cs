/*
 * Expresses durations as whole seconds and compares them with Unix timestamps kept in
 * StorageManager. The ElapsedSince checks read the int stored under a key and test whether at
 * least the given span has passed since it. HoursLeft, MinutesLeft and SecondsLeft split the time
 * until a future timestamp into clock parts, each removing the larger parts first, and Decorate
 * pads a part for display.
 */
using System;

using Telretor.Managers;

namespace Telretor
{
    public class Times
    {
        public static int Now()
        {
            // Seconds since 1970 in UTC, so stored values do not shift with the time zone or
            // daylight saving.
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        public static int Seconds(int count = 1)
        {
            return count;
        }

        public static int Minutes(int count = 1)
        {
            return count * 60;
        }

        public static int Hours(int count = 1)
        {
            return count * 60 * 60;
        }

        public static int Days(int count = 1)
        {
            return count * 60 * 60 * 24;
        }

        public static bool SecondsElapsedSince(string index, int count = 1)
        {
            return Now() - StorageManager.GetInt(index) >= Seconds(count);
        }

        public static bool MinutesElapsedSince(string index, int count = 1)
        {
            return Now() - StorageManager.GetInt(index) >= Minutes(count);
        }

        public static bool HoursElapsedSince(string index, int count = 1)
        {
            return Now() - StorageManager.GetInt(index) >= Hours(count);
        }

        public static bool DaysElapsedSince(string index, int count = 1)
        {
            return Now() - StorageManager.GetInt(index) >= Days(count);
        }

        public static int SecondsLeft(int value)
        {
            // With 3725 seconds left, HoursLeft gives 1, MinutesLeft gives (3725 - 3600) / 60 = 2,
            // and this returns 3725 - 120 - 3600 = 5.
            return value - Now() - Minutes(MinutesLeft(value)) - Hours(HoursLeft(value));
        }

        public static int MinutesLeft(int value)
        {
            return (value - Now() - Hours(HoursLeft(value))) / 60;
        }

        public static int HoursLeft(int value)
        {
            return (value - Now()) / 60 / 60;
        }
        public static string Decorate(int value)
        {
            // Pads single digits, so 7 prints as "07" while 12 stays "12".
            if (value < 10)
                return "0" + value;

            return string.Empty + value;
        }
    }
}
