/*
 * Fields are edited in the Inspector and read through the static Settings class once Initialize
 * has loaded this asset.
 */
using System;

using UnityEngine;

using Telretor.Platform;

namespace Telretor
{
    /// <summary>
    /// Main configuration asset, loaded by Settings.Initialize as settings.telretor.
    /// </summary>
    [CreateAssetMenu(menuName="Telretor/Telretor.Settings")]
    public class TelretorSettings : ScriptableObject
    {
        /// <summary>
        /// publisher drives every publisher switch in Settings; like the other enums here, it is
        /// stored by numeric value.
        /// </summary>
        [Header("Settings")]
        public Publisher.Type publisher;
        public Provider.Type provider;
        public Deployment.Type deployment;

        [Space] public string applicationIDiOS; 
        public string applicationIDAndroid;

        [Space] [Header("Ad settings")]
        public AdSettings ad;

        [Header("Services settings")]
        public ServicesSettings services;

        [Header("Purchases settings")]
        public PurchasesSettings purchases; 

        [Header("Share settings")]
        public ShareSettings share;

        [Header("Vibration settings")]
        public VibrationSettings vibration;

        [Header("Internet settings")]
        public InternetSettings internet;

        [Header("Permissions settings")]
        public PermissionsSettings permissions;
    }
}
