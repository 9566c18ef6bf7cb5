/*
 * Forwards the global Pause and Resume events to every entity pool, so pooled entities stop and
 * restart together after Initialize has subscribed the handlers.
 */
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Generators;
using Telretor.Managers;
using DG.Tweening;

namespace Telretor.Application.Managers
{
    public static class ElementsManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Events.Pause+=OnPause;
            Events.Resume+=OnResume;
        }

        static void Unsubscribe()
        {

      }

      #region EVENTS

      private static void OnPause()
      {
          // Each pool that GetPools returns for Entity is paused as a whole.
          foreach (Pool p in PoolsManager.GetPools<Entity>())
            p.Pause();
      }

      private static void OnResume()
      {
          foreach (Pool p in PoolsManager.GetPools<Entity>())
            p.Resume();
      }

      #endregion
    }
}
