// Stand-in for UnityEngine.SceneManagement's Scene: here only whether an object is in the scene
// (valid for live objects, not for Resources assets).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly bool valid;

        internal Scene(bool valid)
        {
            this.valid = valid;
        }

        public bool IsValid()
        {
            return valid;
        }
    }
}
