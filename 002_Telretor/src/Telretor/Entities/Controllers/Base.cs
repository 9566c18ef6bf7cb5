namespace Telretor.Entities.Controllers
{
	/// <summary>
	/// A node that moves other nodes, such as the joints that carry the racer.
	/// </summary>
	public class Base : Node
	{
	}
}
