using UnityEngine;

namespace Telretor.Managers
{
	/// <summary>
	/// The values the framework keeps between runs, stored through PlayerPrefs. A bool is kept as
	/// the int 1 or 0.
	/// </summary>
	public static class StorageManager
	{
		#region Methods

		/// <summary>
		/// Does nothing: PlayerPrefs loads itself on first use, so values can be read before this.
		/// </summary>
		public static void Initialize() { }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static void IncreaseInt(string key, int value = 1)
		{
			SetInt(key, GetInt(key) + value);
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			return GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		public static void SetBool(string key, bool value)
		{
			SetInt(key, value ? 1 : 0);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		#endregion
	}
}
