/*
 * Loads all Mesh assets under Resources/Models at startup and serves them as a list or by asset
 * name.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Telretor.Managers
{
	public static class MeshesManager
	{
		#region Fields

		private static List<Mesh> meshes = new List<Mesh>();
		private static Dictionary<string, Mesh> meshesByName = new Dictionary<string, Mesh>();

		#endregion

		#region Methods

		/// <summary>
		/// Call once: the list is replaced but the dictionary is not cleared, so a second call
		/// throws on the first name already present; duplicate mesh names also throw, naming the
		/// mesh.
		/// </summary>
		public static void Initialize()
		{
			meshes = Resources.LoadAll<Mesh>("Models").ToList();

			foreach (Mesh mesh in meshes)
				try
				{
					meshesByName.Add(mesh.name, mesh);
				}
				catch (System.ArgumentException)
				{
					throw new System.ArgumentException(string.Format("Mesh with name {0} already added to the dictionary.", mesh.name));
				}
		}

        /// <summary>
        /// Gets the meshes.
        /// </summary>
        /// <returns>The meshes.</returns>
        public static List<Mesh> GetMeshes()
        {
            return meshes;
        }

		/// <summary>
		/// Gets the mesh.
		/// </summary>
		/// <returns>The mesh.</returns>
		/// <param name="name">Mesh name.</param>
		public static Mesh GetMeshByName(string name)
        {
            // Lookup is case-sensitive; an unknown name throws KeyNotFoundException.
            return meshesByName[name];
        }
        #endregion
 	}
}
