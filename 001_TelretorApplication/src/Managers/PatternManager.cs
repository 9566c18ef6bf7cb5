/*
 * Builds the track ahead of the player from location-specific obstacle patterns, and fills it with
 * table tiles, boosts, gates, bridges, coins, start cannons and a finish line. It also destroys
 * whatever falls behind. All state is static and is driven by the events wired in Subscribe. A
 * reset rebuilds the pattern lists, picks a location, applies its fog and camera colours and
 * pre-spawns the opening stretch; each CheckVisibility call then culls old objects and streams
 * another step forward. Two cursors drive placement: currentZ is where the next pattern content
 * goes, and currentTableZ is where the next table tile goes, with SpawnTable laying tiles until
 * the tile cursor passes the content cursor. Bonus levels skip patterns entirely and lay a fixed
 * run of tiles with stars.
 */
using DG.Tweening;
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Application.Patterns;
using Telretor.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public class PatternManager
    {
        /// <summary>
        /// One pattern list per location, rebuilt by InitPatterns on every non-bonus reset;
        /// SelectRandomLocation indexes it directly, so each location it can return needs an entry
        /// here.
        /// </summary>
        private static Dictionary<Location, List<Pattern>> locationPatterns = new Dictionary<Location, List<Pattern>>();
        /// <summary>
        /// An extra location that the random pick in SelectRandomLocation refuses, alongside the
        /// last one and NEWYEAR.
        /// </summary>
        private static Location previousLocation = Location.NEWYEAR;
        /// <summary>
        /// Shares the list object stored in locationPatterns for the active location, so
        /// currentPattern comes from it.
        /// </summary>
        public static List<Pattern> currentPatterns = new List<Pattern>();
        public static Location currentLocation;
        public static Pattern currentPattern;
        /// <summary>
        /// Cannons placed at the level start by SpawnTableStart; OnGame fires them once and then
        /// empties this list.
        /// </summary>
        private static List<Cannon> cannons = new List<Cannon>();

        /// <summary>
        /// Z of the finish line; PreSpawn overwrites it from LevelsManager, so this start value
        /// only matters before the first non-bonus reset.
        /// </summary>
        private static float levelLength = 230.0f;
        /// <summary>
        /// Content cursor: pattern SpawnStep calls advance it by ref, and gates, boosts and gaps
        /// push it forward too.
        /// </summary>
        private static float currentZ = -10.0f;
        /// <summary>
        /// Tile cursor: the Z of the next table tile, moved in 10-unit steps on bonus runs and by
        /// tableLength elsewhere.
        /// </summary>
        private static float currentTableZ = 0.0f;
        public static float lastBoostZ = 100.0f;
        /// <summary>
        /// Location number to rebuild on the next SelectRandomLocation, or -1 to pick at random;
        /// pause and lose set it, and success and complete clear it.
        /// </summary>
        private static int fixedLevel = -1;
        private static int patternCount = -1;
        private static int boostsNotSpawned = 0;
        /// <summary>
        /// Z of the last boost; SelectRandomPattern spawns another once currentZ is more than 100
        /// units past it.
        /// </summary>
        private static float lastSpawnedBoostZ = 0.0f;

        /// <summary>
        /// Index of currentPattern in currentPatterns; the next random pick must differ from it.
        /// </summary>
        private static int currentPatternIndex = 0;
        private static float respawnedItems = 0;

        /// <summary>
        /// Once the finish is placed, SpawnStep stops asking patterns for content and only lays
        /// tiles.
        /// </summary>
        private static bool finishSpawned = false;

        public static bool isBonusLevel = false;
        public static bool isWinter = false;
        public static bool isObserved = false;

        public static void Initialize()
        {
            Subscribe();
        }

        public static void Subscribe()
        {
            Events.CheckVisibility += CheckVisibility;

            Events.Reset += OnReset;
            Events.ReviveSuccess += OnReviveSuccess;
            Events.BonusLevelStarted += SpawnBonusLevel;
            Events.Complete += OnComplete;
            Events.Finish += OnComplete;
            Events.Lose += OnLose;
            Events.Pause += OnPause;

            Events.LevelStarted += OnLevelStarted;
            Events.LevelFinished += OnLevelFinished;
            Events.LevelSucceed += OnLevelSucceed;

            Events.Game += OnGame;

            Events.ObserveSucceed += OnObserveSucceed;
            Events.ObserveFailed += OnObserveFailed;
            Events.Observe += OnObserve;



        }

        /// <summary>
        /// Entering observe mode sets isObserved and rebuilds the level, so SelectRandomLocation
        /// forces NEWYEAR.
        /// </summary>
        private static void OnObserve(int param)
        {
            isObserved = true;
            OnReset();
        }

        /// <summary>
        /// Fires the start cannons in turn: cannon i waits i*0.2 s, shoots and raises the shot
        /// event with an offset of i*0.15 s, while a second sequence pulses its scale to 1.1 and
        /// back to 1 over 0.1 s each. For example, the third cannon (i = 2) waits 0.4 s and its
        /// sound offset is 0.3.
        /// </summary>
        private static void OnGame(int val)
        {
            float delay = 0.2f;
            float soundDiff = 0.15f;

            for (int i = 0; i < cannons.Count; i++)
            {
                var cannon = cannons[i];
                // The lambda below runs later, so it needs its own copy of the loop index rather
                // than the shared loop variable.
                int iteration = i;
                cannon.Sequence(
                    cannon.Delay(i * delay),
                    cannon.Finish(() =>
                    {
                        cannon.MakeShot();
                        Events.OnCannonShot(iteration * soundDiff);
                    })
                );

                cannon.Sequence(cannon.Delay(delay * i), cannon.Scale(0.1f, 1.1f), cannon.Scale(0.1f, 1));
            }

            // Emptying the list keeps a later game start from firing the same cannons again; the
            // objects themselves stay in their pool until culled or cleared.
            cannons.Clear();
        }

        /// <summary>
        /// No rebuild here, but isWinter makes the next SelectRandomLocation choose NEWYEAR.
        /// </summary>
        private static void OnObserveSucceed()
        {
            isWinter = true;
            isObserved = false;
        }

        /// <summary>
        /// Drops both winter flags and rebuilds at once, so the new track gets a random location
        /// again.
        /// </summary>
        private static void OnObserveFailed()
        {
            isWinter = false;
            isObserved = false;
            OnReset();
        }

        private static void OnPause()
        {
            // Pins the current location so the next reset rebuilds the same one; OnLose does the
            // same.
            fixedLevel = (int)currentLocation;
        }

        private static void OnLevelStarted()
        {

        }

        /// <summary>
        /// Leaving a level ends bonus and winter modes for the next build.
        /// </summary>
        private static void OnLevelFinished()
        {
            isBonusLevel = false;
            if(isWinter)
            {
                isWinter = false;
            }
        }

        private static void OnLevelSucceed()
        {
            fixedLevel = -1;
        }

        private static void OnLose(int val)
        {
            fixedLevel = (int)currentLocation;
        }

        /// <summary>
        /// Rebuilds the whole track. The cursors are rewound and every pool is emptied first, so
        /// nothing from the old run overlaps the new one. InitPatterns must come before
        /// SelectRandomLocation, because the location pick indexes locationPatterns, and the
        /// location must be known before colours and patterns are chosen.
        /// </summary>
        private static void OnReset()
        {
            currentZ = -10.0f;
            currentTableZ = -20.0f;
            lastBoostZ = 100.0f;
            patternCount = 0;
            lastSpawnedBoostZ = 0.0f;
            boostsNotSpawned = 0;

            finishSpawned = false;
            cannons.Clear();
            ClearEverything();

            if (!isBonusLevel)
            {
                InitPatterns();
                SelectRandomLocation();
                LoadLocationColors();
                SelectRandomPattern();
                PreSpawn();
            }
            else
            {
                // Bonus track: tiles go in 10-unit steps from currentTableZ = -20 until it passes
                // 150, which gives 18 tiles from -20 to 150. BonusSpawnStep only advances while
                // currentTableZ is at most bonusLevelDistance, so this loop relies on that setting
                // reaching past 150.
                MarkerManager.Instance.StartBonus();
                GeneratorManager.SetScheme(7);
                float spawnLength = 150.0f;
                while (currentTableZ <= spawnLength)
                {
                    BonusSpawnStep();
                }
            }
        }

        /// <summary>
        /// Handles both Complete and Finish. Bonus mode is cleared only when the player placed
        /// third or better; any other place leaves isBonusLevel set.
        /// </summary>
        public static void OnComplete(int i)
        {
            if (isBonusLevel)
            {
                if(BotsManager.playerPosition <= 3)
                {
                    isBonusLevel = false;
                }
            }

            fixedLevel = -1;
            if (isWinter)
            {
                isWinter = false;
            }
        }

        /// <summary>
        /// Only sets the bonus flag, generator scheme and fog/camera colours; the bonus track
        /// itself is built by the next OnReset, which checks isBonusLevel.
        /// </summary>
        public static void SpawnBonusLevel()
        {
            isBonusLevel = true;
            GeneratorManager.SetScheme(7);

            RenderSettings.fogColor = SettingsManager.pattern.bonusColor;
            RenderSettings.fogStartDistance = SettingsManager.pattern.fogBonusStart;
            RenderSettings.fogEndDistance = SettingsManager.pattern.fogBonusEnd;
            Events.OnCameraColorSchemaChanged(SettingsManager.pattern.bonusColor);

        }

        /// <summary>
        /// After a revive, destroys active traps from 10 units behind the revive point to
        /// reviveClearDistance ahead of it. For example, with reviveZ 100 and a distance of 30,
        /// traps with z in 90..130 are removed. Bridges are then handed to TableGenerator.
        /// </summary>
        public static void OnReviveSuccess()
        {
            float revivedZ = MarkerManager.reviveZ;

            float startZ = revivedZ + SettingsManager.application.reviveClearDistance;
            float endZ = revivedZ - 10f;
            IEnumerable<Trap> activeTraps = PoolsManager.GetPoolsActiveElements<Trap>();
            foreach(Trap trap in activeTraps)
            {
                float zPos = trap.transform.position.z;
                if(zPos >= endZ && zPos <= startZ)
                {                    
                    trap.Destroy();
                }
            }

            TableGenerator.CheckBridgeRevive();
        }

        /// <summary>
        /// Creates fresh pattern objects for all eight locations on every call, so no pattern state
        /// carries over between runs.
        /// </summary>
        private static void InitPatterns()
        {
            locationPatterns.Clear();

            // Each location's gate patterns take that location.
            locationPatterns.Add(Location.CHILDROOM, new List<Pattern>()
            {
                new BubbleCoinPattern<TrapBubble>(25.0f, 5f, 120.0f, false),
                new GatesPattern(30, 5f, 120f, Location.CHILDROOM, false),
                new GatesBubblePattern<TrapBubble>(20, 5f, 120, Location.CHILDROOM, false),
                new ToyCarsPattern(15.0f, 15.0f, false),
                new ToysMovingCarsPattern(20f, 5f, 90f, false),
                new ApplePattern(25, 10, 120, false)
            });             
       
            locationPatterns.Add(Location.KITCHEN, new List<Pattern>()
            {
                new BubbleCoinPattern<Salt>(20f, 5f, 120f, false),
                new GatesPattern(30, 5f, 120f, Location.KITCHEN, false),
                new GatesBubblePattern<Salt>(30, 5f, 120, Location.KITCHEN, false),
                new KnifePattern(30f, 5f, 100f, false),
                new ToasterPattern(20f, false),
                new PlatesPattern(22.5f, 5f, 100f, false),
                new SaltPattern(15, 5, 50, false)
            });     
        
            locationPatterns.Add(Location.WASHROOM, new List<Pattern>()
            {
                new BubbleCoinPattern<Creme>(20, 5, 120, false),
                new GatesPattern(30, 5f, 120f, Location.WASHROOM, false),
                new GatesBubblePattern<CremeGlass>(30, 5, 120, Location.WASHROOM, false),
                new ToothbrushPattern(25, 5, 100, false),
                new SoupPattern(25, 5, 100, false),
                new CremeGlassPattern(25, 5, 80, false),
                new MovingSoupPattern(20, 5, 80, false)
            });       
        
            locationPatterns.Add(Location.GARAGE, new List<Pattern>()
            {
                new BubbleCoinPattern<Tape>(20, 5, 120, false),
                new GatesPattern(30, 5f, 120f, Location.GARAGE, false),
                new GatesBubblePattern<Tape>(30, 5, 120, Location.GARAGE, false),
                new DrillPattern(20, 5, 120, false),
                new ToolsPattern(25, 5, 100, false),
                new SawPattern(20, 7.5f, 120, false)
            });           
      
            locationPatterns.Add(Location.STREET, new List<Pattern>()
            {
                new BubbleCoinPattern<Cola>(20, 5, 120, false),
                new GatesPattern(30, 5f, 120f, Location.STREET, false),
                new GatesBubblePattern<Cola>(30, 5, 120, Location.STREET, false),
                new BallPattern(20, 25, false),
                new DrinkPattern(25, 5, 120, false),
                new TennisPattern(25, 10, 150, false)
            });

            locationPatterns.Add(Location.SHOP, new List<Pattern>()
            {
                new BubbleCoinPattern<Cola>(20, 5, 120, false),
                new GatesPattern(30, 5f, 120f, Location.SHOP, false),
                new GatesBubblePattern<Cola>(30, 5, 120, Location.SHOP, false),
                new VegetablesPattern(40, 5, 120, false),
                new AlcoholPattern(35, 5, 110, false),
                new ToiletPaperPattern(25, 25, false)
            });

            locationPatterns.Add(Location.CAVE, new List<Pattern>()
            {
                new BubbleCoinPattern<Candle>(20, 5, 120, false),
                new GatesPattern(30, 10, 120, Location.CAVE, false),
                new GatesBubblePattern<Candle>(30, 5, 120, Location.CAVE, false),
                new StonePattern(25, 10, 120, false),
                new TrowelPattern(30, 10, 120, false),
                new GuillotinePattern(20, 10, 120, false),
                new MalletPattern(10, 25, false)
            });      

            locationPatterns.Add(Location.NEWYEAR, new List<Pattern>()
            {
                new BubbleCoinPattern<Sleigh>(20, 5, 120, false),
                new GatesPattern(30, 10, 120, Location.NEWYEAR, false),
                new GatesBubblePattern<Sleigh>(30, 5, 120, Location.NEWYEAR, false),
                new LollipopPattern(25, 5, 100, false),
                new SnowmanPattern(20, 5, 80, false),
                new SleighPattern(25, 5, 100, false),
                new RotationLollipopPattern(20, 5, 120, false)
            });
        }

        /// <summary>
        /// Fills the opening stretch of a normal level. It lays the start tiles and cannons, then
        /// spawns patterns until the spawn budget is spent or content passes
        /// generationDistanceForward. The finish goes in as well if the level is shorter than that
        /// reach.
        /// </summary>
        private static void PreSpawn()
        {
            levelLength = LevelsManager.GetLevelDistance();
            bool isFinishCorrectSpawned = false;
            // The budget is clamped to the level length, so a short level never asks for more
            // content than it has.
            float lengthToSpawn = SettingsManager.application.generationDistanceForward;

            if (levelLength < lengthToSpawn)
            {
                lengthToSpawn = levelLength;
            }

            SpawnTableStart();

            // For example, with levelLength 230, tableLength 10, currentZ 50 and a budget of 200:
            // 250 > 220, so the budget becomes 170 and the finish is placed after the loop.
            if (currentZ + lengthToSpawn > levelLength - SettingsManager.pattern.tableLength)//если паттерн на спавн длиннее, чем длина уровня (минус стол с финишем)
            {
                lengthToSpawn = levelLength - SettingsManager.pattern.tableLength - currentZ;
                isFinishCorrectSpawned = true;
            }

            while (true)
            {
                // The loop stops when the budget is used up or content has passed the forward
                // generation distance.
                if (!(lengthToSpawn > 0f && currentZ <= SettingsManager.application.generationDistanceForward))
                    break;

                // Pattern SpawnStep consumes lengthToSpawn and advances currentZ through ref. A
                // true result means the pattern still has content left, so it stays current for
                // later streaming and pre-spawning stops here.
                bool patternNotSpawnedFully = currentPattern.SpawnStep(ref currentZ, ref lengthToSpawn, false);

                if (patternNotSpawnedFully)
                {
                    SpawnTable();
                    break;
                }
                else
                {
                    // A finished pattern is replaced at once, and the finish clean-up runs again
                    // because the new pattern may have placed items.
                    SpawnTable();
                    SelectNewPattern();
                    CheckTrapsNearFinish();
                }

            }
            if (isFinishCorrectSpawned)
            {
                finishSpawned = true;
                SpawnTableFinish();
            }

            CheckTrapsNearFinish();
        }

        /// <summary>
        /// Streaming step called on each visibility check. It clamps the request at the finish,
        /// places the finish when reached, and skips work while content is already far enough ahead
        /// of the marker, or of the camera in observe mode. Otherwise it spawns one pattern step
        /// and the tiles under it.
        /// </summary>
        public static void SpawnStep(float distance = 10f)
        {

            // After the finish exists, only tiles and finish clean-up continue.
            if (finishSpawned)
            {
                CheckTrapsNearFinish();
                SpawnTable();
                return;
            }

            bool isFinishCorrectSpawned = false;

            // In observe mode the finish clamp is skipped, so the track keeps growing with no
            // finish.
            if (StatesManager.currentState != StatesManager.State.OBSERVE)
            {
                if (currentZ + distance > levelLength - SettingsManager.pattern.tableLength)
                {
                    distance = levelLength - SettingsManager.pattern.tableLength - currentZ;
                    isFinishCorrectSpawned = true;
                }
            }
            // The finish is placed here, but the pattern step below still runs with the clamped
            // distance.
            if (isFinishCorrectSpawned)
            {
                finishSpawned = true;
                SpawnTableFinish();
                CheckTrapsNearFinish();
            }

            {
                float spawnLength = SettingsManager.application.generationDistanceForward;
                if (StatesManager.currentState != StatesManager.State.OBSERVE)
                {
                    // Content already more than generationDistanceForward ahead of the marker
                    // means no new content this call.
                    if (currentZ - MarkerManager.Instance.marker.transform.position.z > spawnLength)
                        return;
                }
                else
                {
                    if (currentZ - CameraManager.main.transform.position.z > spawnLength)
                        return;
                }

                float lastSpawnedZ = currentZ;
                bool patternHaveToBeSpawned = false;

                // The third SpawnStep argument is true when the requested distance exceeds what
                // the pattern has left.
                if (distance > currentPattern.GetPatternLengthLeft())
                {
                    patternHaveToBeSpawned = true;
                }

                bool patternNotSpawnedFully = currentPattern.SpawnStep(ref currentZ, ref distance, patternHaveToBeSpawned);

                if (patternNotSpawnedFully)
                {
                    SpawnTable();
                }
                else
                {
                    SpawnTable();
                    SelectNewPattern();
                }
                CheckTrapsNearFinish();



                // Distance actually advanced, less 10; it is stored only when it went past the
                // requested distance.
                float lastSpawnedDistance = currentZ - lastSpawnedZ - 10;
                if (lastSpawnedDistance > distance)
                {
                    respawnedItems = lastSpawnedDistance;
                }
            }
        }

        /// <summary>
        /// Lays three tiles starting at currentZ, puts the tile cursor after them and starts
        /// content 20 units further on. For example, after a reset with tableLength 10, the tiles
        /// go at -10, 0 and 10, currentTableZ becomes 20 and currentZ becomes 40.
        /// </summary>
        private static void SpawnTableStart()
        {
            int tablesNumber = 3;
            for (int i = 0; i < tablesNumber; i++)
            {
                TableGenerator.SpawnTable(currentZ);
                currentZ += SettingsManager.pattern.tableLength;
            }

            currentTableZ = currentZ;

            currentZ += 20;


            cannons.Clear();

            // Outside bonus mode, three cannons stand at z 19, 27 and 35, 8 units apart.
            if (!isBonusLevel)
            {
                int numCannon = 3;
                float cannonZ = 19f;
                for (int i = 0; i < numCannon; i++)
                {
                    var cann = PoolsManager.CreateElement<Cannon>();
                    cann.SetPosition(0, 0, cannonZ);
                    cannonZ += 8;
                    cannons.Add(cann);
                }
            }
        }

        /// <summary>
        /// Jumps the content cursor a tile plus 150 past its position, so the following SpawnTable
        /// lays tiles beyond the finish; the finish line itself sits at levelLength, not at
        /// currentZ.
        /// </summary>
        private static void SpawnTableFinish()
        {
            currentZ += SettingsManager.pattern.tableLength + 150;
            SpawnTable();
            FinishLine finish = PoolsManager.CreateElement<FinishLine>();
            finish.SetPosition(0, 0, levelLength);

            // If content is still behind the tile cursor, one more tile is laid at the cursor
            // without advancing it.
            if (currentZ < currentTableZ)
            {
                TableGenerator.SpawnTable(currentTableZ);
            }

            CheckTrapsNearFinish();
        }

        /// <summary>
        /// Lays tiles until the tile cursor passes currentZ. During play outside NEWYEAR it stops
        /// once tiles are past levelLength + 15; with levelLength 230, a tile at 245 is laid and
        /// the next, past 245, is not.
        /// </summary>
        public static void SpawnTable()
        {
            while (currentZ >= currentTableZ)
            {
                if (StatesManager.currentState == StatesManager.State.GAME && currentLocation != Location.NEWYEAR && currentTableZ > levelLength + 15)
                {
                    CheckTrapsNearFinish();
                    return;
                }
                TableGenerator.SpawnTable(currentTableZ);
                currentTableZ += SettingsManager.pattern.tableLength;
            }

            if (StatesManager.currentState == StatesManager.State.GAME)
            {
                CheckTrapsNearFinish();
            }
        }

        /// <summary>
        /// Picks the next location. A random draw is retried until it differs from the last
        /// location, NEWYEAR and previousLocation, and a NEWYEAR draw is turned into the last
        /// location so it is retried again. A pinned level then overrides the draw, and observe or
        /// winter mode overrides both with NEWYEAR.
        /// </summary>
        private static void SelectRandomLocation(bool firstLaunch = false)
        {
            Location[] locations = (Location[])Enum.GetValues(typeof(Location));
            if (!firstLaunch)
            {
                locations.Except(new[] { currentLocation });
            }
            var lastLocation = currentLocation;
            currentLocation = locations[UnityEngine.Random.Range(0, locations.Length)];
            while (currentLocation == lastLocation || currentLocation == Location.NEWYEAR
                || currentLocation == previousLocation)
            {
                currentLocation = locations[UnityEngine.Random.Range(0, locations.Length)];
                if (currentLocation == Location.NEWYEAR)
                {
                    currentLocation = lastLocation;
                }
            }
            if (currentLocation == Location.NEWYEAR)
            {
                previousLocation = lastLocation;
            }

            if (fixedLevel != -1)
            {
                currentLocation = (Location)fixedLevel;
                fixedLevel = -1;
            }

            if (isObserved || isWinter)
            {
                // With isWinter set, the observe flag is dropped here, since winter already forces
                // NEWYEAR.
                currentLocation = Location.NEWYEAR;
                if (isWinter)
                {
                    isObserved = false;
                }
            }

            // The enum's numeric value picks the generator scheme, so Location numbers and scheme
            // numbers must match.
            GeneratorManager.SetScheme((int)currentLocation);

            currentPatterns = locationPatterns[currentLocation];
        }

        /// <summary>
        /// Picks a pattern index different from the current one, re-initialises that pattern, then
        /// adds extras between patterns once content is past Z 0: a boost every 100+ units, then
        /// gates or a run of bridges, a coin and a 20-unit gap.
        /// </summary>
        private static void SelectRandomPattern()
        {
            var newPatternIndex = UnityEngine.Random.Range(0, currentPatterns.Count);

            while (newPatternIndex == currentPatternIndex)
            {
                newPatternIndex = UnityEngine.Random.Range(0, currentPatterns.Count); // isn't allow repeat patterns
            }

            currentPatternIndex = newPatternIndex;
            currentPattern = currentPatterns[currentPatternIndex];
            currentPattern.Initialize();

            patternCount++;



            if (currentZ > 0)
            {
                // For example, with lastSpawnedBoostZ 0 and currentZ 130, a boost goes at a random
                // x in -5..5 and z 130, and currentZ moves to 140; NEWYEAR also gets three coins
                // at x -3, 0 and 3 there.
                if (currentZ - lastSpawnedBoostZ > 100f)
                {
                    TableGenerator.SpawnBoost(Math.Random(-5f, 5f), currentZ);
                    lastSpawnedBoostZ = currentZ;
                    patternCount = 0;
                    currentZ += 10;

                    if (currentLocation == Location.NEWYEAR)
                    {
                        TableGenerator.SpawnCoin(-3, currentZ);
                        TableGenerator.SpawnCoin(0, currentZ);
                        TableGenerator.SpawnCoin(3, currentZ);
                    }
                }

                if (currentZ > 0) // для того чтобы не спавнились ворота до появления маркера
                {

                    // Half the time gates are placed, with 15 units before them and 10 after;
                    // otherwise bridges may go in, but only outside NEWYEAR and bonus mode, and
                    // with more than 100 units left to the finish.
                    if (Math.Probably(50))
                    {
                        currentZ += 15;
                        Gates gates = PoolsManager.CreateElement<Gates>();
                        gates.SetPosition(0, 0, currentZ);
                        currentZ += 10;
                    }
                    else if (currentLocation != Location.NEWYEAR && !isBonusLevel && LevelsManager.GetLevelDistance() - currentZ > 100)
                    {
                        // Tiles are first laid up to the content cursor, so the bridges take the
                        // slots directly after them.
                        SpawnTable();
                        int numBridges = Math.Random(2, 3);
                        float startScale = SettingsManager.pattern.bridgeScales[UnityEngine.Random.Range(0, SettingsManager.pattern.bridgeScales.Length)];
                        // Keeps the scaled bridge inside the table with a 2.5 margin; for example,
                        // a width of 20 and a scale of 0.5 give 10 - 2.5 - 5 = 2.5, so x falls in
                        // -2.5..2.5.
                        float maxSide = SettingsManager.pattern.tableWidth / 2 - 2.5f - SettingsManager.pattern.tableWidth * startScale / 2;
                        float startPosX = Math.Random(-maxSide, maxSide);
                        for (int i = 0; i < numBridges; i++)
                        {
                            // Each bridge takes a 10-unit slot at the tile cursor and advances it,
                            // so no table tile is laid there.
                            TableGenerator.SpawnBridge(startPosX, currentTableZ, startScale);
                            currentTableZ += 10;
                        }
                        // Content resumes after the last bridge, never on top of it.
                        if (currentZ < currentTableZ)
                        {
                            currentZ = currentTableZ;
                        }
                    }

                    if (currentLocation != Location.NEWYEAR)
                    {
                        TableGenerator.SpawnCoin(Math.Random(-6, 6), currentZ);
                    }

                    currentZ += 20;




                }


            }
        }

        private static void SelectNewPattern()
        {
            SelectRandomPattern();
        }

        /// <summary>
        /// Uses the first active finish line and does nothing if there is none. It destroys traps,
        /// coins and boosts less than 25 units before the finish or at and beyond it. For example,
        /// with the finish at 230, a trap at 206 goes (24 &lt; 25) and one at 205 stays. Outside
        /// NEWYEAR, tables more than 20 past the finish are removed too.
        /// </summary>
        public static void CheckTrapsNearFinish()
        {
            var finishLines = PoolsManager.GetPoolActiveElements<FinishLine>();
            FinishLine finish = null;
            foreach (FinishLine finishElement in finishLines)
            {
                finish = finishElement;
                break;
            }
            if (finish == null) { return; }
            var traps = PoolsManager.GetPoolsElements<Trap>();
            foreach (Trap trap in traps)
            {
                if (finish.transform.position.z - trap.transform.position.z < 25 ||
                trap.transform.position.z >= finish.transform.position.z)
                {
                    trap.Destroy();
                }
            }
            var coins = PoolsManager.GetPoolsElements<Coin>();
            foreach (Coin coin in coins)
            {
                if (finish.transform.position.z - coin.transform.position.z < 25 ||
                coin.transform.position.z >= finish.transform.position.z)
                {
                    coin.Destroy();
                }
            }
            var boosts = PoolsManager.GetPoolsElements<Boost>();
            foreach (Boost boost in boosts)
            {
                if (finish.transform.position.z - boost.transform.position.z < 25 ||
                boost.transform.position.z >= finish.transform.position.z)
                {
                    boost.Destroy();
                }
            }
            if (currentLocation != Location.NEWYEAR)
            {

                var tables = PoolsManager.GetPoolElements<Table>();

                foreach (Table table in tables)
                {
                    float max = finish.transform.position.z + 20f;
                    if (table.transform.position.z > max)
                    {
                        table.Destroy();
                    }
                }
            }
        }

        /// <summary>
        /// Handles each player position update. When clearItems is set, objects more than
        /// visibilityDistance behind the player are destroyed. On bonus runs, one BonusSpawnStep
        /// follows per culled table, so the run keeps its length; otherwise it streams a normal
        /// step. With clearItems off, numNew stays 0 and bonus runs get no new tiles here.
        /// </summary>
        static void CheckVisibility(float playerZ)
        {
            int numNew = 0;

            if (SettingsManager.pattern.clearItems)
            {
                var visibilityZ = playerZ - SettingsManager.pattern.visibilityDistance;
                var traps = PoolsManager.GetPoolsElements<Trap>();
                foreach (Trap trap in traps)
                {
                    if (trap.transform.position.z < visibilityZ)
                    {
                        trap.Destroy();
                    }
                }

                var bridges = PoolsManager.GetPoolsElements<Bridge>();
                foreach (Bridge bridge in bridges)
                {
                    if (bridge.transform.position.z < visibilityZ)
                    {
                        bridge.Destroy();
                    }
                }

                var boosts = PoolsManager.GetPoolsElements<Boost>();
                foreach (Boost boost in boosts)
                {
                    if (boost.transform.position.z < visibilityZ)
                    {
                        boost.Destroy();
                    }
                }

                var tables = PoolsManager.GetPoolElements<Table>();
                foreach (Table table in tables)
                {
                    if (table.transform.position.z < visibilityZ)
                    {
                        numNew++;
                        table.Destroy();
                    }
                }

                var coins = PoolsManager.GetPoolElements<Coin>();
                foreach (Coin coin in coins)
                {
                    if (coin.transform.position.z < visibilityZ)
                    {
                        coin.Destroy();
                    }
                }


                var pooledCannons = PoolsManager.GetPoolElements<Cannon>();
                foreach (Cannon cannon in pooledCannons)
                {
                    if (cannon.transform.position.z < visibilityZ)
                    {
                        cannon.Destroy();
                    }
                }
            }

            if (isBonusLevel)
            {
                for (int i = 0; i < numNew; i++)
                {
                    BonusSpawnStep();
                }
            }
            else
            {
                SpawnStep();
                SpawnTable();
                CheckTrapsNearFinish();
            }
        }

        /// <summary>
        /// Empties every pool the track uses, including bots; traps span several pools, so each
        /// pool is cleared in turn.
        /// </summary>
        private static void ClearEverything()
        {
            PoolsManager.GetPool<FinishLine>().Clear();

            foreach (Pool pool in PoolsManager.GetPools<Trap>())
            {
                pool.Clear();
            }

            PoolsManager.GetPool<Table>().Clear();

            PoolsManager.GetPool<Coin>().Clear();

            PoolsManager.GetPool<Boost>().Clear();

            PoolsManager.GetPool<Bot>().Clear();

            PoolsManager.GetPool<Cannon>().Clear();
            PoolsManager.GetPool<Bridge>().Clear();
        }

        /// <summary>
        /// Sets fog colour and distances per location and raises the camera colour event; the bonus
        /// colours are set in SpawnBonusLevel instead.
        /// </summary>
        private static void LoadLocationColors()
        {
            switch (currentLocation)
            {
                case Location.CHILDROOM:
                    RenderSettings.fogColor = SettingsManager.pattern.childroomFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogChildRoomStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogChildRoomEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.childroomCameraColor);
                    break;
                case Location.KITCHEN:
                    RenderSettings.fogColor = SettingsManager.pattern.kitchenFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogKitchenStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogKitchenEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.kitchenCameraColor);
                    break;
                case Location.WASHROOM:
                    RenderSettings.fogColor = SettingsManager.pattern.washroomFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogWashroomStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogWashroomEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.washroomCameraColor);
                    break;
                case Location.GARAGE:
                    RenderSettings.fogColor = SettingsManager.pattern.garageFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogGarageStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogGarageEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.garageCameraColor);
                    break;
                case Location.STREET:
                    RenderSettings.fogColor = SettingsManager.pattern.streetFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogStreetStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogStreetEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.streetCameraColor);
                    break;
                case Location.SHOP:
                    RenderSettings.fogColor = SettingsManager.pattern.shopFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogStoreStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogStoreEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.shopCameraColor);
                    break;
                case Location.CAVE:
                    RenderSettings.fogColor = SettingsManager.pattern.caveFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogCaveStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogCaveEnd;
                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.caveCameraColor);
                    break;
                case Location.NEWYEAR:
                    RenderSettings.fogColor = SettingsManager.pattern.newYearFog;
                    RenderSettings.fogStartDistance = SettingsManager.pattern.fogNewYearStart;
                    RenderSettings.fogEndDistance = SettingsManager.pattern.fogNewYearEnd;

                    Events.OnCameraColorSchemaChanged(SettingsManager.pattern.newYearCameraColor);

                    break;
            }
        }

        /// <summary>
        /// Lays one tile per call while the cursor is within bonusLevelDistance, with stars at x
        /// -8.5 and 8.5 on every 20-unit mark. The finish, plus one tile past it, appears only when
        /// the cursor equals the distance exactly, which needs that value to fall on the 10-unit
        /// grid starting at -20.
        /// </summary>
        private static void BonusSpawnStep()
        {

            int length = SettingsManager.application.bonusLevelDistance;
            if (currentTableZ <= length)
            {
                TableGenerator.SpawnTable(currentTableZ);
                if (currentTableZ % 20 == 0)
                {
                    var star1 = PoolsManager.CreateElement<Star>();
                    var star2 = PoolsManager.CreateElement<Star>();
                    star1.SetPosition(-8.5f, 0, currentTableZ);
                    star2.SetPosition(8.5f, 0, currentTableZ);
                }
                if (currentTableZ == length)
                {
                    FinishLine finish = PoolsManager.CreateElement<FinishLine>();
                    finish.SetPosition(0, 0, currentTableZ);
                    TableGenerator.SpawnTable(currentTableZ + 10f);
                }
                currentTableZ += 10;
            }
        }

        /// <summary>
        /// These numbers reach GeneratorManager.SetScheme and fixedLevel through casts; the bonus
        /// path passes scheme 7, which no Location uses.
        /// </summary>
        public enum Location
        {
            CHILDROOM = 0,
            KITCHEN = 1,
            WASHROOM = 2,
            GARAGE = 3,
            STREET = 4,
            SHOP = 5,
            CAVE = 6,
            NEWYEAR = 8
        }
    }
}
