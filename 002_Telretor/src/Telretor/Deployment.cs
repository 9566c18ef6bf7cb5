/*
 * Passes log messages to Events.OnDeploymentLog only when the platform settings' deployment type
 * is DEVELOPMENT, and drops them silently otherwise.
 */
namespace  Telretor {
    public abstract class Deployment {
        public enum Type {
            NONE,
            DEVELOPMENT,
            PRODUCTION
        }

        protected Deployment() {
        }

        public static void Log(string tag, string content) {
            if (Platform.Settings.settings.deployment != Type.DEVELOPMENT) return;

            Events.OnDeploymentLog(tag, content);
        }
    }
}
