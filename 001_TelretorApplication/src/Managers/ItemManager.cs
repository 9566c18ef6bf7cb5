/*
 * Holds the store catalogue read from the JSON asset "structure.store" and merges the per-item
 * progress saved in PlayerPrefs into it. Initialize loads the structure before Load, which needs
 * it. Load walks the regular, video and mission lists, restoring each item's state (and the saved
 * cost for video and mission items). It collects available items in unlockItems and picks the
 * selected item by currentItemIndex. Selections arrive through Events.StoreItemSelected and are
 * saved under "currentItem".
 */
using System;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Entities;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application.Managers
{
    public static class ItemManager
    {
        /// <summary>
        /// Filled by Load in video, regular, mission order. The special list is never added.
        /// </summary>
        public static List<DBItem> allItems = new List<DBItem>();
        public static List<DBItem> unlockItems = new List<DBItem>();

        public static Structure structure;

        public static DBItem current;

        public enum ItemState : int
        {
            LOCKED = 0,
            AVAILABLE = 1
        }
        [System.Serializable]
        public struct Mission
        {
            /// <summary>
            /// Mission data is deserialized with the item from JSON and is not read in this file.
            /// </summary>
            public MissionManager.MISSION_TYPE type;
            public int parameter;
            public int value;
        }

        [System.Serializable]
        public class DBItem
        {
            public int index;
            public int cost;
            public string texture;
            public int bodyIndex;
            public ItemState state;
            public string hat;
            public string inkhex;
            public Mission mission;
        }

        [System.Serializable]
        public class Structure
        {
            [System.Serializable]
            public class Markers
            {
                public List<DBItem> special;
                public List<DBItem> regular;
                public List<DBItem> video;
                public List<DBItem> mission;
            }
            public Markers markers;
        }

        public static int currentItemIndex;
        public static bool Random = false;
        public static int RandomMarker = -1;


        public static void Initialize()
        {
            structure = Json.Get<Structure>("structure.store");
            currentItemIndex = PlayerPrefs.GetInt("currentItem", 1);
            RandomMarker = -1;
            if (RandomMarker == -1) Random = false; else Random = true;

            Load();
            Events.StoreItemSelected += OnItemSelected;
        }

        public static void Save(DBItem item, ItemState state, bool video = false)
        {
            // The item's index is the PlayerPrefs key for its state. A video save also stores cost
            // minus one under index + "Cost", which Load reads back as the cost. For example,
            // index 12 with cost 3 writes "12" = 1 and "12Cost" = 2.
            PlayerPrefs.SetInt(item.index.ToString(), (int)state);

            if (video)
            {
                PlayerPrefs.SetInt(item.index.ToString() + "Cost", item.cost - 1);
            }
        }

        public static void Load()
        {
            for (int i = 0; i < structure.markers.regular.Count; i++)
            {
                // The first regular item keeps its JSON state. Later items become LOCKED (0) when
                // no saved key exists.
                if (i > 0)
                {
                    structure.markers.regular[i].state = (ItemState)PlayerPrefs.GetInt(structure.markers.regular[i].index.ToString());
                }


                if (structure.markers.regular[i].index == currentItemIndex)
                {
                    current = structure.markers.regular[i];
                }

                if (structure.markers.regular[i].state == ItemState.AVAILABLE)
                {
                    unlockItems.Add(structure.markers.regular[i]);
                }
            }

            for (int i = 0; i < structure.markers.video.Count; i++)
            {
                // With no saved cost, the JSON cost is kept.
                structure.markers.video[i].cost = PlayerPrefs.GetInt(structure.markers.video[i].index.ToString() + "Cost", structure.markers.video[i].cost);
                structure.markers.video[i].state = (ItemState)PlayerPrefs.GetInt(structure.markers.video[i].index.ToString());

                // If the index appears in more than one list, the last match wins; lists are
                // scanned regular, video, then mission.
                if (structure.markers.video[i].index == currentItemIndex)
                {
                    current = structure.markers.video[i];
                }

                if (structure.markers.video[i].state == ItemState.AVAILABLE)
                {
                    unlockItems.Add(structure.markers.video[i]);
                }
            }

            for (int i = 0; i < structure.markers.mission.Count; i++)
            {
                structure.markers.mission[i].cost = PlayerPrefs.GetInt(structure.markers.mission[i].index.ToString() + "Cost", structure.markers.mission[i].cost);
                structure.markers.mission[i].state = (ItemState)PlayerPrefs.GetInt(structure.markers.mission[i].index.ToString());

                if (structure.markers.mission[i].index == currentItemIndex)
                {
                    current = structure.markers.mission[i];
                }

                if (structure.markers.mission[i].state == ItemState.AVAILABLE)
                {
                    unlockItems.Add(structure.markers.mission[i]);
                }
            }

            allItems.AddRange(structure.markers.video);
            allItems.AddRange(structure.markers.regular);
            allItems.AddRange(structure.markers.mission);

            // When the saved index matches no item, the first regular item is chosen and saved.
            // This needs the regular list to be non-empty.
            if (current == null)
            {
                currentItemIndex = structure.markers.regular[0].index;
                current = structure.markers.regular[0];

                PlayerPrefs.SetInt("currentItem", current.index);
            }
        }

        public static void OnItemSelected(StoreItem item)
        {
            // The selection is stored as the DBItem referenced by the store item, and its index is
            // persisted for the next Initialize.
            current = item.itemRef;
            currentItemIndex = item.itemRef.index;
            PlayerPrefs.SetInt("currentItem", current.index);
        }
    }
}
