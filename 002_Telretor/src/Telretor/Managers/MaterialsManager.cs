/*
 * Loads all Material assets under Resources/Materials at startup and serves them as a list or by
 * asset name.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Telretor.Managers
{
	public static class MaterialsManager
	{
		#region Fields

		private static List<Material> materials = new List<Material>();
		private static Dictionary<string, Material> materialsByName = new Dictionary<string, Material>();

		#endregion

		#region Methods

		/// <summary>
		/// Call once: the list is replaced but the dictionary is not cleared, so a second call
		/// throws on the first name already present. Two materials sharing a name also throw,
		/// naming it in the message, with earlier ones left added.
		/// </summary>
		public static void Initialize()
		{
			materials = Resources.LoadAll<Material>("Materials").ToList();

			foreach (Material material in materials)
				try
				{
					materialsByName.Add(material.name, material);
				}
				catch (System.ArgumentException)
				{
					throw new System.ArgumentException(string.Format("Material with name {0} already added to the dictionary.", material.name));
				}
		}

		/// <summary>
		/// Gets the materials.
		/// </summary>
		/// <returns>The materials.</returns>
		public static List<Material> GetMaterials()
		{
			return materials;
		}

		/// <summary>
		/// Gets the material by name.
		/// </summary>
		/// <returns>The material by name.</returns>
		/// <param name="name">Material name.</param>
		public static Material GetMaterialByName(string name)
        {
            // Lookup is case-sensitive; an unknown name throws KeyNotFoundException.
            return materialsByName[name];
        }

		#endregion
	}
}
