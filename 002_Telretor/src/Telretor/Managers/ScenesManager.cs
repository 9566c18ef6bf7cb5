/*
 * Builds the scene once the application has loaded: it creates the main and UI cameras and the
 * canvas, then every prefab under "Misc", then each Presentation prefab in ascending
 * orderInParent.
 */
using System.Linq;
using Telretor.Entities;
using Telretor.Presentations;

namespace Telretor.Managers {
    public static class ScenesManager {
        public static void Initialize() {
            Subscribe();
        }

        private static void Subscribe() {
            Events.ApplicationLoaded += OnApplicationLoaded;
        }

        private static void OnApplicationLoaded() {
            CameraManager.main = PrefabsManager.Instantiate<Node>("Cameras/camera.main");
            CameraManager.ui = PrefabsManager.Instantiate<Node>("Cameras/camera.ui");
            CanvasManager.canvas = PrefabsManager.Instantiate<Canvas>();

            foreach (var prefab in PrefabsManager.GetPrefabs("Misc")) {
                PrefabsManager.Instantiate<Node>(prefab);
            }
            foreach (var prefab in PrefabsManager.GetPrefabs<Presentation>().OrderBy(presentation => presentation.orderInParent)) {
                var instance =  PrefabsManager.Instantiate<Presentation>(prefab);
                // The canvas has to exist at this point, which is why it is instantiated before
                // both loops.
                instance.SetParent(CanvasManager.canvas, false);
            }
        }
    }
}
