/*
 * Places one toilet paper obstacle per step at a whole x from -5 to 4, with spaceToAndAfter added
 * to z both before and after it. SpawnStep never reads or reduces spawnLength and always returns
 * false. Initialize, Clear and SpawnCycle do nothing.
 */
using Telretor.Application.Entities;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Application.Patterns
{
    public class ToiletPaperPattern : Pattern
    {
        public ToiletPaperPattern(float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            this.bridgePattern = bridgePattern;
        }

        public override void Initialize()
        {
        }

        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {            
            currentZ += spaceToAndAfter;
            var toiletPaper = PoolsManager.CreateElement<ToiletPaper>();
            toiletPaper.SetPosition(UnityEngine.Random.Range(-5, 5), 0, currentZ);
            
            currentZ += spaceToAndAfter;
            return false;
        }

        protected override void Clear()
        {
        }

        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
        }
    }
}
