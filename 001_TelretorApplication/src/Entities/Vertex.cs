/*
 * Paints this object's whole mesh one solid color by writing the same Color into one vertex-color
 * slot per vertex; the double overload narrows each channel to float first.
 */
using System.Linq;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Vertex : MonoBehaviour
    {
        public virtual void SetColor(Color color)
        {
            Color[] colors = Enumerable.Repeat(color, gameObject.GetComponent<MeshFilter>().mesh.vertices.Length).ToArray();
            gameObject.GetComponent<MeshFilter>().mesh.colors = colors;
        }

        public virtual void SetColor(double r, double g, double b)
        {
            SetColor(new Color((float)r, (float)g, (float)b));
        }
    }
}
