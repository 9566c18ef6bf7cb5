/*
 * Holds two shared node slots, main and ui, that its own code never assigns.
 */
namespace Telretor.Managers
{
	public static class CameraManager
	{
		#region Fields

		public static Entities.Node main;
		public static Entities.Node ui;

		#endregion

		#region Methods

		public static void Initialize() { }
		#endregion
	}
}
