// Stand-in for the Spine Unity runtime (Esoteric.Spine.Unity): the SkeletonRenderer component that
// holds a Skeleton, and the SkeletonAnimation that steps its AnimationState in its Update. Nothing
// is drawn.
using UnityEngine;

namespace Esoteric.Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        private readonly Skeleton m_Skeleton = new Skeleton();

        public Skeleton skeleton
        {
            get { return m_Skeleton; }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        /// <summary>Speed of the whole animation state; 0 holds it.</summary>
        public float timeScale = 1f;

        private readonly AnimationState m_State = new AnimationState();

        public AnimationState AnimationState
        {
            get { return m_State; }
        }

        public AnimationState state
        {
            get { return m_State; }
        }

        /// <summary>Steps the animation state by the frame's scaled time times timeScale.</summary>
        protected virtual void Update()
        {
            m_State.Update(Time.deltaTime * timeScale);
        }
    }
}
