/*
 * Builds the scrolling level scenery from pooled pieces laid out along z: a floor strip, left and
 * right walls, and decor in left, right and centre lanes. Each strand keeps its own z cursor in
 * static state. Every placement puts a piece at that cursor and advances it by the piece's mesh
 * size plus any random step or gap. Initialize subscribes UpdateGeneration to GenerationUpdate and
 * calls Reset; StartSpawn resets and prefills; each UpdateGeneration call spawns until every
 * cursor passes a horizon ahead of the main camera. GeneratorManager.schemeIndex picks meshes,
 * materials, poses and wall patterns.
 */
using System;
using System.Collections.Generic;
using Telretor.Application.Entities;
using Telretor.Managers;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Generators
{
    public static class EnvironmentGenerator
    {
        public enum Direction { NONE, LEFT, RIGHT, CENTER }
        
        /// <summary>
        /// Shared height for the floor, the walls and non-scheme-8 side decor; walls sit at ±wallX
        /// and side decor at ±decorX.
        /// </summary>
        public static float wallY = -15f;
        public static float wallX = 28f;
        public static float decorX = 20f;
        public static float floorZ = 0f;

        /// <summary>
        /// Per-lane z cursors that mark where the next piece goes; UpdateGeneration keeps spawning
        /// until each one passes the horizon. Only the LEFT, RIGHT and CENTER keys are ever set, by
        /// Reset.
        /// </summary>
        public static Dictionary<Direction, float> decorZ = new Dictionary<Direction, float>();
        public static Dictionary<Direction, float> wallZ = new Dictionary<Direction, float>();
        /// <summary>
        /// Last EnvironmentObj placed in each lane; its half-width is added before the next piece
        /// so that neighbours do not overlap.
        /// </summary>
        public static Dictionary<Direction, Node> prev = new Dictionary<Direction, Node>();

        /// <summary>
        /// Overwritten by each floor mesh's depth, so ground meshes of different sizes still tile.
        /// </summary>
        private static float floorStep = 100;
        private static float wallStep;
        /// <summary>
        /// Indices into the pattern's walls array for the next left and right piece. Schemes 4 and
        /// 5 step them as a small state machine, scheme 6 rolls the left one at random, and other
        /// schemes pin both to 0.
        /// </summary>
        private static int gardenFenceLeft = 0;
        private static int gardenFenceRight = 0;


        /// <summary>
        /// Reset has to run before UpdateGeneration, which reads the cursor dictionaries by key and
        /// would throw KeyNotFoundException on a missing key.
        /// </summary>
        public static void Initialize()
        {
            Subscribe();
            Reset();
        }

        public static void Subscribe() { Events.GenerationUpdate += UpdateGeneration; }

        /// <summary>
        /// Prefills ten rounds of wall, floor and both side decors, then adds 15 centre pieces for
        /// scheme 6 or 2 for any other scheme.
        /// </summary>
        public static void StartSpawn()
        {
            Reset();
            for (int i = 0; i < 10; i++)
            {
                WallGenerate();
                FloorGenerate();
                DecorGenerate(Direction.LEFT);
                DecorGenerate(Direction.RIGHT);
            }

            if (GeneratorManager.schemeIndex == 6)
            {
                for (int i = 0; i < 15; i++)
                {
                    DecorGenerate(Direction.CENTER);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    DecorGenerate(Direction.CENTER);
                }
            }
        }

        public static void Reset()
        {
            floorZ = 0;
            decorZ[Direction.LEFT] = 0;
            decorZ[Direction.RIGHT] = 0;
            decorZ[Direction.CENTER] = 0;
            wallZ[Direction.LEFT] = -10;
            wallZ[Direction.RIGHT] = -10;
            wallZ[Direction.CENTER] = -10;
            prev[Direction.LEFT] = null;
            prev[Direction.RIGHT] = null;
            prev[Direction.CENTER] = null;
        }

        public static void FloorGenerate()
        {
            var element = PoolsManager.CreateElement<EnvironmentFloor>();
            element.GetComponent<UnityEngine.MeshFilter>().sharedMesh = SettingsManager.GetPatternSettings().grounds[0];
            // Example: a ground mesh 50 deep places pieces at z 0, 50 and 100 and leaves floorZ at
            // 150.
            floorStep = element.GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.z;
            element.SetPosition(0, wallY, floorZ);
            floorZ += floorStep;
        }

        public static void WallGenerate()
        {
            // Scheme 8 places no wall pieces but still moves both cursors by 100, so
            // UpdateGeneration's wall loop can finish.
            if (GeneratorManager.schemeIndex == 8)
            {
                wallStep = 100f;
                wallZ[Direction.LEFT] += wallStep;
                wallZ[Direction.RIGHT] += wallStep;
            }
            else
            {
                // Outside schemes 4, 5 and 6 the fences stay at 0, so every pair uses walls[0].
                if (GeneratorManager.schemeIndex != 6 && 
                    GeneratorManager.schemeIndex != 4 &&
                    GeneratorManager.schemeIndex != 5)
                {
                    gardenFenceLeft = 0;
                    gardenFenceRight = 0;
                }

                // Scheme 6 lays one centred wall per call with a random variant and advances both
                // cursors by its width, keeping them level.
                if (GeneratorManager.schemeIndex == 6)
                {
                    // Left wall
                    gardenFenceLeft = Math.Random(0, 1);
                    var elementLeft = PoolsManager.CreateElement<EnvironmentWall>();
                    elementLeft.GetComponent<UnityEngine.MeshFilter>().sharedMesh =
                        SettingsManager.GetPatternSettings().walls[gardenFenceLeft];
                    // The mesh is turned 90 degrees about y, so its local x extent runs along
                    // world z and gives the distance to the next piece.
                    wallStep = elementLeft.GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.x;
                    elementLeft.SetPosition(0, wallY, wallZ[Direction.LEFT]);
                    elementLeft.SetRotationY(90);
                    wallZ[Direction.LEFT] += wallStep;
                    wallZ[Direction.RIGHT] += wallStep;
                }
                else
                {
                    // Left wall
                    var elementLeft = PoolsManager.CreateElement<EnvironmentWall>();
                    elementLeft.GetComponent<UnityEngine.MeshFilter>().sharedMesh =
                        SettingsManager.GetPatternSettings().walls[gardenFenceLeft];
                    wallStep = elementLeft.GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.x;
                    // Left and right walls face inward through their 90 and 270 degree turns. Each
                    // side advances its own cursor by its own mesh width, so wallStep ends up
                    // holding the right piece's width.
                    elementLeft.SetPosition(-wallX, wallY, wallZ[Direction.LEFT]);
                    elementLeft.SetRotationY(90);
                    wallZ[Direction.LEFT] += wallStep;

                    // Right wall
                    var elementRight = PoolsManager.CreateElement<EnvironmentWall>();
                    elementRight.GetComponent<UnityEngine.MeshFilter>().sharedMesh =
                        SettingsManager.GetPatternSettings().walls[gardenFenceRight];
                    wallStep = elementRight.GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.x;
                    elementRight.SetPosition(wallX, wallY, wallZ[Direction.RIGHT]);
                    elementRight.SetRotationY(270);
                    wallZ[Direction.RIGHT] += wallStep;

                    // Indices change after placing, so they choose the next piece. The left side
                    // goes from 0 or 1 to 2, from 2 to a random pick, and from 3 to 0 with an
                    // extra 80-unit gap. The right side follows the same pattern with its gap on
                    // index 0, so gaps open on each side independently.
                    if (GeneratorManager.schemeIndex == 4)
                    {
                        switch (gardenFenceLeft)
                        {
                            case 0:
                            case 1:
                                gardenFenceLeft = 2;
                                break;
                            case 2:
                                gardenFenceLeft = Math.Random(1, 3);
                                break;
                            case 3:
                                gardenFenceLeft = 0;
                                wallZ[Direction.LEFT] += 80;
                                break;

                            default:
                                break;
                        }
                        switch (gardenFenceRight)
                        {
                            case 1:
                            case 3:
                                gardenFenceRight = 2;
                                break;
                            case 2:
                                gardenFenceRight = Math.Random(0, 2);
                                break;
                            case 0:
                                gardenFenceRight = 3;
                                wallZ[Direction.RIGHT] += 80;
                                break;

                            default:
                                break;
                        }
                    }

                    // The left index climbs one step when Math.Probably(10) holds and otherwise
                    // jumps to 3. At 3, or any value outside 0–2, it returns to 0 and the cursor
                    // skips a random 30–100. Example: left at 1 with the check failing becomes 3;
                    // the next call places walls[3], then resets to 0 and opens the gap. The right
                    // index runs the same walk downward from 3 to 0.
                    if (GeneratorManager.schemeIndex == 5)
                    {
                        switch (gardenFenceLeft)
                        {
                            case 0:
                            case 1:
                            case 2:
                                if (Math.Probably(10)) gardenFenceLeft++;
                                else gardenFenceLeft = 3;
                                break;
                            default:
                                gardenFenceLeft = 0;
                                wallZ[Direction.LEFT] += Math.Random(30, 100);
                                break;
                        }
                        switch (gardenFenceRight)
                        {
                            case 1:
                            case 2:
                            case 3:
                                if (Math.Probably(10)) gardenFenceRight--;
                                else gardenFenceRight = 0;
                                break;
                            default:
                                gardenFenceRight = 3;
                                wallZ[Direction.RIGHT] += Math.Random(30, 100);
                                break;
                        }
                    }
                }
            }
        }

        public static void DecorGenerate(Direction dir)
        {
            Node el;
			// The scheme 8 centre lane sometimes gets WinterLights instead. The cursor moves by
			// the roof step alone, the piece hangs at a random 8–12 height with small tilts, and
			// the early return leaves prev unchanged, so the next centre piece still offsets from
			// the last EnvironmentObj.
			if (GeneratorManager.schemeIndex == 8 && dir == Direction.CENTER && Math.Probably(30))
			{
                el = PoolsManager.CreateElement<WinterLights>();
                decorZ[dir] += Math.Random(SettingsManager.GetPatternSettings().roofDecorStepMin,
					SettingsManager.GetPatternSettings().roofDecorStepMax); 
                el.SetPosition(0, Math.Random(8f, 12f), decorZ[dir]);
                el.SetRotationZ(Math.Random(-10, 10));
                el.SetRotationY(Math.Random(-10, 10));
                return;
            }
			else
			{
                el = PoolsManager.CreateElement<EnvironmentObj>();

                if (GeneratorManager.schemeIndex == 8)
                {
                    el.GetComponent<UnityEngine.MeshRenderer>().sharedMaterial = SettingsManager.application.newYearMaterial;
                }
				else
				{
                    el.GetComponent<UnityEngine.MeshRenderer>().sharedMaterial = SettingsManager.application.vertexMaterial;
                }
			}

			// Spacing keeps a random edge-to-edge gap: half the previous width, then the step,
			// then half the new width. Example: previous width 8, step 10 and new width 4 advance
			// the cursor by 4 + 10 + 2 = 16.
			if (prev[dir] != null && prev[dir].GetComponent<UnityEngine.MeshFilter>() != null)
			{
                decorZ[dir] += (prev[dir].GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.x) / 2;
			}

			// Side lanes draw from decors with the decorStep bounds; the centre lane draws from
			// celingDecor with the roofDecorStep bounds, and when that array is empty it gets no
			// new mesh and no step.
			if (dir != Direction.CENTER)
			{
                el.GetComponent<UnityEngine.MeshFilter>().sharedMesh = SettingsManager.GetPatternSettings().decors.Random();
                decorZ[dir] += Math.Random(SettingsManager.GetPatternSettings().decorStepMin,
					SettingsManager.GetPatternSettings().decorStepMax) + el.GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.x / 2;
			}
			else if (SettingsManager.GetPatternSettings().celingDecor.Length > 0)
			{
                el.GetComponent<UnityEngine.MeshFilter>().sharedMesh = SettingsManager.GetPatternSettings().celingDecor.Random();
                decorZ[dir] += Math.Random(SettingsManager.GetPatternSettings().roofDecorStepMin,
					SettingsManager.GetPatternSettings().roofDecorStepMax) + el.GetComponent<UnityEngine.MeshFilter>().sharedMesh.bounds.size.x / 2;
			}

            switch (dir)
            {
                case Direction.LEFT:
                    // Scheme 8 side pieces stand at ground height 0, turned by a random multiple
                    // of 90 degrees; other schemes set them at wallY, facing inward like the
                    // walls.
                    if (GeneratorManager.schemeIndex == 8)
                    {
                        el.SetPosition(-decorX, 0, decorZ[dir]);
                        el.SetRotationY(90 * Math.Random(0, 3));
                    }
                    else
                    {
                        el.SetPosition(-decorX, wallY, decorZ[dir]);
                        el.SetRotationY(90);
                    }
                    break;
                case Direction.RIGHT:
                    if (GeneratorManager.schemeIndex == 8)
                    {
                        el.SetPosition(decorX, 0, decorZ[dir]);
                        el.SetRotationY(90 * Math.Random(0, 3));
                    }
                    else
                    {
                        el.SetPosition(decorX, wallY, decorZ[dir]);
                        el.SetRotationY(270);
                    }
                    break;
                case Direction.CENTER:
                    // Centre height depends on the scheme: 0 for scheme 8, wallY with ±5 jitter
                    // for scheme 6, and 20 with a half turn otherwise.
                    if (GeneratorManager.schemeIndex == 8)
                    {
                        el.SetPosition(0, 0, decorZ[dir]);
                        el.SetRotationY(180 * Math.Random(0, 1));
                    }
                    else if (GeneratorManager.schemeIndex == 6)
                    {
                        el.SetPosition(0, wallY + Math.Random(-5f, 5f), decorZ[dir]);
                        el.SetRotationY(90 + 180 * Math.Random(0, 1));
                    }
                    else
                    {
                        el.SetPosition(0, 20, decorZ[dir]);
                        el.SetRotationY(180f);
                    }
                    break;
            }

            // Recorded so that the next call in this lane can apply the half-width offset.
            prev[dir] = el;
        }

        public static void UpdateGeneration()
        {
            // The horizon is camera z + 15 + generationDistanceForward; for example, a camera at
            // 100 with a distance of 200 gives 315. Walls keep spawning while either side lags,
            // because schemes 4 and 5 open gaps on each side separately.
            while (wallZ[Direction.RIGHT] < CameraManager.main.transform.position.z + 15f
                + SettingsManager.application.generationDistanceForward
                || wallZ[Direction.LEFT] < CameraManager.main.transform.position.z + 15f
                + SettingsManager.application.generationDistanceForward)
            {
                WallGenerate();
            }

            // Each remaining loop tops up one cursor; for example, floorZ 300 with 50-deep ground
            // adds one piece and stops at 350.
            while (floorZ < CameraManager.main.transform.position.z + 15f
                + SettingsManager.application.generationDistanceForward)
            {
                FloorGenerate();
            }

            while (decorZ[Direction.LEFT] < CameraManager.main.transform.position.z + 15f
                + SettingsManager.application.generationDistanceForward)
            {
                DecorGenerate(Direction.LEFT);
            }

            while (decorZ[Direction.RIGHT] < CameraManager.main.transform.position.z + 15f
                + SettingsManager.application.generationDistanceForward)
            {
                DecorGenerate(Direction.RIGHT);
            }

            while (decorZ[Direction.CENTER] < CameraManager.main.transform.position.z + 15f
                + SettingsManager.application.generationDistanceForward)
            {
                DecorGenerate(Direction.CENTER);
            }
        }
    }
}
