/*
 * Abstract base for spawn patterns. It holds the pattern's total and remaining length, its
 * spacing, a first-spawn flag and a bridge flag for subclasses to fill, exposes some of them
 * through getters, and leaves initialization, stepwise spawning and clearing to subclasses.
 * SpawnEndGates runs the subclass's Clear and then has PatternManager check the traps near the
 * finish.
 */
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public abstract class Pattern
    {
        protected float patternLength;
        protected float patternLengthLeft;
        protected float spaceToAndAfter;
        protected bool bridgePattern = false;
        protected bool firstSpawn;

        public float GetPatternLength() { return patternLength; }
        public float GetPatternLengthLeft() { return patternLengthLeft; }
        public bool IsBridge() { return bridgePattern; }

        public abstract void Initialize();
        /// <summary>
        /// currentZ and spawnLength are passed by ref, so a step can move the caller's position and
        /// length directly.
        /// </summary>
        public abstract bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false);
        protected abstract void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn);
        protected abstract void Clear();

        public void SpawnEndGates(ref float currentZ, ref float maxZ, bool lastSpawn)
        {
            Clear();

            PatternManager.CheckTrapsNearFinish();
        }
    }
}
