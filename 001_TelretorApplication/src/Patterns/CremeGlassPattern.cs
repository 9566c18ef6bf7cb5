/*
 * Builds a stretch of track from creme and glass obstacles, one random row per
 * distanceBetweenLines with a coin or boost halfway between rows. The caller runs Initialize, then
 * calls SpawnStep repeatedly, passing a z cursor and a length budget by ref. SpawnStep adds the
 * lead-in gap on its first call, decides how much of the pattern fits, and has SpawnCycle fill
 * that span. It returns true while pattern length remains, and false once the pattern is used up,
 * blocked by the row limit, or still waiting for room for the lead-in.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Application.Managers;
using Telretor.Managers;
using Telretor.Application.Generators;

namespace Telretor.Application.Patterns
{
    public class CremeGlassPattern : Pattern
    {
        float distanceBetweenLines;
        /// <summary>
        /// limit and count are static, so every CremeGlassPattern instance shares one row count and
        /// any Initialize zeroes it; other pattern classes keep their own.
        /// </summary>
        static int limit = 4;
        static int count = 0;

        public CremeGlassPattern(float distanceBetweenLines, float spaceToAndAfter, float patternLength, bool bridgePattern)
        {
            this.distanceBetweenLines = distanceBetweenLines;
            this.spaceToAndAfter = spaceToAndAfter;
            this.patternLength = patternLength;
            patternLengthLeft = patternLength;
            this.bridgePattern = bridgePattern;
        }
        public override void Initialize()
        {
            firstSpawn = true;
            patternLengthLeft = patternLength;
            count = 0;
        }
        public override bool SpawnStep(ref float currentZ, ref float spawnLength, bool lastSpawn = false)
        {
            if (firstSpawn && spawnLength < spaceToAndAfter)
            {
                return false;
            }
            else if (firstSpawn)
            {
                firstSpawn = false;
                currentZ += spaceToAndAfter;
            }
            // count is checked only here, not inside the row loop, so one SpawnCycle can carry it
            // past limit; after five or more rows this returns false at once.
            if (count > limit)
                return false;
            // Example: patternLengthLeft 20 and spawnLength 30 leave spawnLength 10, fill z up to
            // currentZ+20, add the trailing gap and return false because the pattern is done.
            if (spawnLength > patternLengthLeft)
            {
                spawnLength -= patternLengthLeft;
                float maxZ = currentZ + patternLengthLeft;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);
                currentZ += spaceToAndAfter;
            }
            else
            {
                patternLengthLeft -= spawnLength;
                float maxZ = currentZ + spawnLength;
                SpawnCycle(ref currentZ, maxZ, lastSpawn);
                return true;
            }

            return false;
        }
        protected override void Clear()
        {

        }
        protected override void SpawnCycle(ref float currentZ, float maxZ, bool lastSpawn)
        {
            while (currentZ < maxZ)
            {
                // Two coin flips: about a quarter of rows get a creme pair, a quarter a single
                // creme and half a glass.
                if (UnityEngine.Random.value > 0.5f)
                {
                    if (UnityEngine.Random.value > 0.5f)
                    {
                        Creme creme = PoolsManager.CreateElement<Creme>();
                        Creme creme2 = PoolsManager.CreateElement<Creme>();

                        // Integer Random.Range excludes its max, so the pair lands at x 2..5 and
                        // -5..-2, one on each side of centre.
                        Vector3 posCreme = new Vector3((float)UnityEngine.Random.Range(2, 6), 0.0f, currentZ);
                        Vector3 posCreme2 = new Vector3((float)(-UnityEngine.Random.Range(2, 6)), 0.0f, currentZ);

                        creme.SetPosition(posCreme);
                        creme2.SetPosition(posCreme2);
                        creme.SetRotationY(UnityEngine.Random.Range(0, 360));
                        creme2.SetRotationY(UnityEngine.Random.Range(0, 360));

                    }
                    else
                    {
                        Creme creme = PoolsManager.CreateElement<Creme>();
                        creme.SetPosition(new Vector3((float)UnityEngine.Random.Range(-6, 6), 0.0f, currentZ));
                        creme.SetRotationY(UnityEngine.Random.Range(0, 360));

                    }
                }
                else
                {
                    Glass glass = PoolsManager.CreateElement<Glass>();
                    glass.SetPosition(((float)UnityEngine.Random.Range(-5, 5)), 0, currentZ);
                    glass.SetRotationY(UnityEngine.Random.Range(0, 360));
                }
                currentZ += distanceBetweenLines / 2;

                    TableGenerator.SpawnCoinOrBoost(UnityEngine.Random.Range(-5, 5), currentZ);
                  
                currentZ += distanceBetweenLines / 2;
                count++;
            }
            SpawnEndGates(ref currentZ, ref maxZ, lastSpawn);
        }
    }
}
