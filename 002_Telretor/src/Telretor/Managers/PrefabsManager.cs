using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Managers
{
	public static class PrefabsManager
	{
		#region Fields

		private static List<Entities.Node> instances = new List<Entities.Node>();

		#endregion

		#region Methods

		public static void Initialize()
		{
			Subscribe();
		}

		#endregion

		#region Subscriptions

		static void Subscribe()
		{
			#region Events

			Events.ApplicationLoaded += OnApplicationLoaded;

			#endregion
		}

		/// <summary>
		/// Does nothing. The subscription has no effect yet.
		/// </summary>
		static void OnApplicationLoaded() { }
		#endregion

		#region Methods

		/// <summary>
		/// Instantiate the specified reference.
		/// </summary>
		/// <param name="reference">Prefab reference.</param>
		/// <typeparam name="T">The prefab type.</typeparam>
		public static T Instantiate<T>(T reference) where T : Entities.Node
		{
			// The clone keeps the Unity "(Clone)" suffix, which the next line strips so that names
			// match the prefab.
			T result = Object.Instantiate(reference);

			result.SetName(result.GetName().Replace("(Clone)", string.Empty));

			// Subscribe is called on every Node in the clone, including inactive children, whose
			// Awake may not have run.
			foreach (Entities.Node node in result.GetComponentsInChildren<Entities.Node>())
				node.Subscribe();

			// Keeps a reference to every instance. Nothing shown removes them.
			instances.Add(result);

			if (Platform.Settings.development.hideElementsInHierarchy)
				result.HideInHierarchy();

			return result;
		}

		/// <summary>
		/// Instantiate the specified prefab.
		/// </summary>
		/// <typeparam name="T">The prefab type.</typeparam>
		public static T Instantiate<T>() where T : Entities.Node
		{
			// Uses the first T found anywhere under Resources/Prefabs. No match throws
			// IndexOutOfRangeException. With several matches, which one comes first is not
			// defined.
			return Instantiate(Resources.LoadAll<T>("Prefabs/")[0]);
		}

		/// <summary>
		/// Instantiate the prefab at the specified path.
		/// </summary>
		/// <typeparam name="T">The prefab type.</typeparam>
		public static T Instantiate<T>(string path) where T : Entities.Node
		{
			// A missing path gives a null reference to Object.Instantiate, which throws.
			return Instantiate(Resources.Load<T>("Prefabs/" + path));
		}

		/// <summary>
		/// Gets all prefabs at paths.
		/// </summary>
		/// <returns>All prefabs.</returns>
		/// <param name="paths">target paths.</param>
		/// <typeparam name="T">The prefab type.</typeparam>
		public static IEnumerable<T> GetPrefabs<T>(params string[] paths) where T : Entities.Node
		{
			// Each path is loaded separately, so overlapping paths yield the same prefab twice.
			// With no paths, nothing is yielded.
			foreach (string path in paths)
				foreach (T prefab in Resources.LoadAll<T>("Prefabs/" + path))
					yield return prefab;
		}

        public static IEnumerable<Entities.Node> GetPrefabs(params string[] paths)
        {
            return GetPrefabs<Entities.Node>(paths);
        }

		public static IEnumerable<T> GetPrefabs<T>() where T : Entities.Node
		{
			// The empty path loads everything under Resources/Prefabs recursively.
			return GetPrefabs<T>(string.Empty);
		}

		public static IEnumerable<Entities.Node> GetPrefabs()
		{
			return GetPrefabs<Entities.Node>(string.Empty);
		}

		#endregion
	}
}
