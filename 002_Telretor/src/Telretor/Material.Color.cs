/*
 * Sets a material's "_Color" property from RGB values; alpha is always 1, so the Color overload
 * discards the alpha of its input.
 */
using UnityEngine;

namespace Telretor {
	public static class Material_Color {
		public static void SetColor(this Material material, double r, double g, double b) {
			material.SetColor("_Color", new Color((float) r, (float) g, (float) b));
		}

		public static void SetColor(this Material material, Color color) {
			material.SetColor(color.r, color.g, color.b);
		}
	}
}
