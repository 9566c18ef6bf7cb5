/*
 * Loads app entries from the JSON key "structure.apps", attaching to each an icon sprite from
 * Resources named after it, and picks one entry at random on each Settings or Finish event. Picks
 * cycle without repeats: used indices are tracked and cleared once all are used.
 * GetTelretorAppData returns the current pick, the first entry until the first event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class TelretorAppsManager
    {
        private static int index = 0;

        private static TelretorAppsData telretorAppsData;

        /// <summary>
        /// indices holds 0 to n-1, one per entry; usedIndices holds the indices drawn in the
        /// current cycle.
        /// </summary>
        private static List<int> usedIndices = new List<int>();
        private static List<int> indices = new List<int>();
        
        public static void Initialize()
        {
            telretorAppsData = Json.Get<TelretorAppsData>("structure.apps");
            
            foreach (TelretorAppData telretorAppData in telretorAppsData.applications)
            {
                telretorAppData.icon = Resources.Load<Sprite>("AppsIcons/" + telretorAppData.name);
                indices.Add(indices.Count);
            }

            Subscribe();
        }

        private static void Subscribe()
        {
            Events.Settings += OnSettings;
            Events.Finish += OnFinish;
        }

        private static void Unsubscribe()
        { }

        private static void OnSettings(int parameter)
        {
            UpdateTelretorAppData();
        }

        private static void OnFinish(int parameter)
        {
            UpdateTelretorAppData();
        }

        /// <summary>
        /// With 3 entries the draws might be 2, 0, 1; the fourth call finds all used, clears the
        /// list and draws from all three again.
        /// </summary>
        private static void UpdateTelretorAppData()
        {
            if (indices.Count == usedIndices.Count)
            {
                usedIndices.Clear();
            }

            index = List_Random.Random<int>(indices.Except(usedIndices).ToList());

            usedIndices.Add(index);
        }

        public static TelretorAppData GetTelretorAppData()
        {
            return telretorAppsData.applications[index];
        }

        [Serializable]
        public class TelretorAppData
        {
            public string id;
            public string name;
            public string bundle;
            public Sprite icon;
        }

        [Serializable]
        public class TelretorAppsData
        {
            public TelretorAppData[] applications;
        }
    }
}
