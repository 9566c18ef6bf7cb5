/*
 * Once Initialize has subscribed it, the ApplicationStarted event creates a Control entity from
 * its prefab and places it under the shared canvas.
 */
using UnityEngine;

using Telretor;

namespace Telretor.Application.Managers
{
	public static class ScenesManager
	{
		static public void Initialize()
		{
			Subscribe();
		}

		static void Subscribe()
		{
			Telretor.Events.ApplicationStarted += OnApplicationStarted;
		}

		static void OnApplicationStarted()
		{
			Telretor.Managers.PrefabsManager.Instantiate<Application.Entities.Control>().SetParent(Telretor.Managers.CanvasManager.canvas, false);
		}
	}
}
