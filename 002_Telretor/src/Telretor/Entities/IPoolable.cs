namespace Telretor.Entities
{
	/// <summary>
	/// Marks a Node whose prefab PoolsManager keeps a pool of.
	/// </summary>
	public interface IPoolable
	{
	}
}
