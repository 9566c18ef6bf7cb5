using UnityEngine;

namespace Telretor
{
	public class Json
	{
		/// <summary>
		/// Loads Resources/Json/&lt;filename&gt; as a TextAsset. A missing asset throws
		/// NullReferenceException.
		/// </summary>
		public static T Get<T>(string filename)
		{
			// JsonUtility requires T to be a serializable class or struct with public or
			// [SerializeField] fields. Properties are ignored. Resources paths take '/' on every
			// platform, so the path is not built with Path.Combine.
			return JsonUtility.FromJson<T>((Resources.Load("Json/" + filename) as TextAsset).text);
		}
	}
}
