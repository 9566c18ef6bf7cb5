/*
 * Initializes the table, pattern and environment generators, then drives generation with a
 * half-second DOTween tick that raises Events.OnGenerationUpdate. A scheme index chooses the
 * winter or bonus flag. A scheme change and the global Reset both clear the environment pools,
 * restart environment spawning and request one more generation update.
 */
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Entities;
using Telretor.Managers;
using DG.Tweening;
using DG;

namespace Telretor.Application.Managers
{
    public static class GeneratorManager
    {
        public static bool winter = false;
        public static bool bonus = false;
        public static int schemeIndex = 6;

        public static void Initialize()
        {
            TableGenerator.Initialize();
            PatternManager.Initialize();
            EnvironmentGenerator.Initialize();

            // SetLoops(-1) makes the half-second tick repeat indefinitely.
            DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate ()
            {
                Events.OnGenerationUpdate();

            }).SetLoops(-1);

            Subscribe();
        }

        public static void Subscribe()
        {
            Events.Reset+=OnReset;
        }

        static void OnReset()
        {
            EnvironmentReset();
        }

        public static void SetScheme(int scheme)
        {
            // Only values other than 7 and 8 clear both flags. Scheme 7 sets only bonus and scheme
            // 8 sets only winter.
            switch(scheme){
              case 7:
                bonus=true;
                break;
              case 8:
              winter=true;
                break;
              default:
                winter = false;
                bonus = false;
                break;
            }
            schemeIndex = scheme;
            EnvironmentReset();
        }

        private static void EnvironmentReset()
        {
            // All four environment pools are emptied before StartSpawn, so spawning begins from an
            // empty scene.
            PoolsManager.GetPool<EnvironmentWall>().Clear();
            PoolsManager.GetPool<EnvironmentObj>().Clear();
            PoolsManager.GetPool<EnvironmentFloor>().Clear();
            PoolsManager.GetPool<WinterLights>().Clear();

            EnvironmentGenerator.StartSpawn();

            // A zero interval sends this update through a DOTween callback instead of raising it
            // directly inside this call.
            DOTween.Sequence().AppendInterval(0f).AppendCallback(delegate ()
            {
                Events.OnGenerationUpdate();
            });
        }
    }
}
