/*
 * Development toggles kept in an asset created from the Telretor menu; Settings.Initialize loads
 * it as settings.development.
 */
using UnityEngine;

namespace Telretor
{
    [CreateAssetMenu(menuName="Telretor/Telretor.Development")]
    public class DevelopmentSettings : ScriptableObject
    {
        [Header("Settings")]
        public bool clearStorage = false;

        [Space]
        public bool removePrefabs = false;

        [Space]
        public bool hideElementsInHierarchy;
        public bool hideElementsInGroups = false;
    }
}
