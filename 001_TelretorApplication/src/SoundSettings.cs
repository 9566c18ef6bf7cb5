/*
 * Collects audio references in one asset created from the editor's Assets menu, grouped under
 * headers for game, UI, store and mission sounds.
 */
using Telretor.Audio;

using UnityEngine;

[CreateAssetMenu]
public class SoundSettings : ScriptableObject
{
    [Header("Game sounds")]
    public Reference coinCollect;
    public Reference markerTexture;
    public Reference obstacleDeath;
    public Reference levelComplete;
    public Reference bonusScreen;
    public Reference boost;
    /// <summary>
    /// boostParticles is an array of references rather than a single sound.
    /// </summary>
    public Reference[] boostParticles;
    public Reference botCrash;

    [Header("UI sounds")]
    public Reference[] startTimer;
    public Reference switchOn;
    public Reference switchOff;
    public Reference defaultButtonClick;
    public Reference giftZip;
    public Reference giftCoin;
    public Reference reviveDefaultTimer;
    public Reference reviveFinalTimer;
    public Reference reviveBubbles;
    public Reference currencyLacked;
    public Reference confetiFire;

    [Header("Store sounds")]
    public Reference itemBuy;
    public Reference randomBuy;
    public Reference randomSwitch;
    public Reference storeUnlockItemSelect;
    public Reference storeLockItemSelect;
    public Reference storeCurrentItemSelect;
    public Reference storeSectionChange;

    [Header("Mission sounds")]
    public Reference progressBarStep;
    public Reference missionComplete;
    public Reference coinToCounter;
}
