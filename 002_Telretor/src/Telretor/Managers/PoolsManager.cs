using System;
using System.Collections.Generic;
using System.Linq;

namespace Telretor.Managers
{
	/// <summary>
	/// Builds one Pool per poolable prefab and indexes pools by the exact Node subclass on the
	/// reference.
	/// </summary>
	public static class PoolsManager
	{
		#region Fields

		private static List<Pool> pools = new List<Pool>();

		/// <summary>
		/// Keyed by the exact runtime type, so each concrete type can have only one pool.
		/// </summary>
		private static Dictionary<Type, Pool> poolsByTypes = new Dictionary<Type, Pool>();

		#endregion

		#region Methods

		public static void Initialize()
		{
			// Requires PrefabsManager to be usable, so ApplicationManager initializes it first.
			foreach (Entities.Node node in GetPoolable())
			{
				Pool pool = new Pool(node);

				pools.Add(pool);

				// A second prefab with the same component type throws ArgumentException from
				// Dictionary.Add.
				poolsByTypes.Add(pool.GetReference().GetComponent<Entities.Node>().GetType(), pool);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates an element of the defined type.
		/// </summary>
		/// <returns>Created element.</returns>
		/// <typeparam name="T">The element type.</typeparam>
		public static T CreateElement<T>() where T : Entities.Node
		{
			// The result is null if the pooled object is not a T.
			return GetPool<T>().Create() as T;
		}

		/// <summary>
		/// Gets an pool of the defined type.
		/// </summary>
		/// <returns>An pool of the defined type.</returns>
		/// <typeparam name="T">The pool type.</typeparam>
		public static Pool GetPool<T>() where T : Entities.Node
		{
			// Exact type only: asking for a base type throws KeyNotFoundException. Use GetPools
			// for subclasses.
			return poolsByTypes[typeof(T)];
		}

		public static IEnumerable<Pool> GetPools<T>() where T : Entities.Node
		{
			// Matches T and its subclasses. This is lazy, so it reflects pools at enumeration
			// time.
			return from pool in pools
				   let poolType = pool.GetReference().GetComponent<Entities.Node>().GetType()
				   where poolType == typeof(T) || poolType.IsSubclassOf(typeof(T))
				   select pool;
		}

		/// <summary>
		/// Gets an pool elements of the defined type.
		/// </summary>
		/// <returns>The pool elements of the defined type.</returns>
		/// <typeparam name="T">The pool element type.</typeparam>
		public static IEnumerable<T> GetPoolElements<T>() where T : Entities.Node
		{
			// Cast throws InvalidCastException for any element that is not a T.
			return GetPool<T>().GetElements().Cast<T>();
		}

		public static IEnumerable<T> GetPoolsElements<T>() where T : Entities.Node
		{
			// Elements that are not T throw InvalidCastException in the foreach cast.
			foreach (Pool pool in GetPools<T>())
				foreach (T element in pool.GetElements())
					yield return element;
		}

		/// <summary>
		/// Gets an active pool elements of the defined type.
		/// </summary>
		/// <returns>The active pool elements of the defined type.</returns>
		/// <typeparam name="T">The active pool element type.</typeparam>
		[Obsolete("The API have been superseded by GetPoolActiveElements.", true)]
		public static IEnumerable<T> GetPoolPooledElements<T>() where T : Entities.Node
		{
			return GetPoolActiveElements<T>();
		}

        /// <summary>
        /// Gets an active pool elements of the defined type.
        /// </summary>
        /// <returns>The active pool elements of the defined type.</returns>
        /// <typeparam name="T">The active pool element type.</typeparam>
        public static IEnumerable<T> GetPoolActiveElements<T>() where T : Entities.Node
        {
            return GetPool<T>().GetActiveElements().Cast<T>();
        }

		/// <summary>
		/// Gets an active pool elements of the defined types.
		/// </summary>
		/// <returns>The active pool elements of the defined types.</returns>
		/// <typeparam name="T">The active pool element type.</typeparam>
		[Obsolete("The API have been superseded by GetPoolsActiveElements.", true)]
		public static IEnumerable<T> GetPoolsPooledElements<T>() where T : Entities.Node
		{
			return GetPoolsActiveElements<T>();
		}

        /// <summary>
        /// Gets an active pool elements of the defined types.
        /// </summary>
        /// <returns>The active pool elements of the defined types.</returns>
        /// <typeparam name="T">The active pool element type.</typeparam>
        public static IEnumerable<T> GetPoolsActiveElements<T>() where T : Entities.Node
		{
			// A ToList snapshot lets callers activate or deactivate elements while iterating.
			foreach (Pool pool in GetPools<T>())
				foreach (T element in pool.GetActiveElements().ToList())
					yield return element;
		}

		/// <summary>
		/// Filters every prefab under Resources/Prefabs by whether its Node type implements
		/// IPoolable.
		/// </summary>
		static IEnumerable<Entities.Node> GetPoolable()
		{
			foreach (Entities.Node prefab in PrefabsManager.GetPrefabs())
				if (typeof(Entities.IPoolable).IsAssignableFrom(prefab.GetType()))
					yield return prefab;
		}

		#endregion
	}
}
