/*
 * Holds one shared canvas node slot that its own code never assigns.
 */
namespace Telretor.Managers
{
	public static class CanvasManager
	{
		#region Fields

		public static Entities.Node canvas;

		#endregion
		#region Methods

		public static void Initialize() { }

		#endregion
	}
}
