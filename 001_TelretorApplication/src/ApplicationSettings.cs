/*
 * Stores game tuning values in a ScriptableObject asset that CreateAssetMenu lets you make from
 * the editor's Assets menu: ad frequency, bot and marker speeds, level generation distances,
 * bridge scale range, spring limits, bonus chance, revive clearance and camera speed.
 */
using UnityEngine;

[CreateAssetMenu]
public class ApplicationSettings : ScriptableObject
{
    [Header("AD")]
    public bool adOnComplete;
    public int adOnCompleteCount;

    [Header("Bot")]
    public float botMaxSpeed;
    public float botMinSpeed;

    public float botStartMaxSpeed;
    public float botStartMinSpeed;

    [Header("Marker")]
    public float markerStartSpeed;
    public float markerFinishSpeed;
    
    public float maxSpeedDistance;
    /// <summary>
    /// HideInInspector keeps this public field out of the Inspector, so it cannot be tuned in the
    /// asset.
    /// </summary>
    [HideInInspector] public float markerSpeed;
    public float boostSpeed;
    public float boostTime;
    public float boostAccelerationTime;

    public float markerEasyMaxSpeed;

    [Header("Generator")]
    public int generationDistanceForward;
    public int generationDistanceBackward;
    public float tableYPos;

    [Header("References")]
    public Material vertexMaterial;
    public Material newYearMaterial;
    /// <summary>
    /// Defaults like 0.2 and 0.5 apply only to a newly created asset; an existing asset keeps its
    /// saved values.
    /// </summary>
    public float minBridgeScaleX = 0.2f, maxBridgeScaleX = 0.5f;

    [Header("Spring")]
    public float minSpring = 200;
    public float maxSpring = 2000;
    public float minDamper = 10;
    public float maxDamper = 1000;

    [Header("Bonus")]
    public float bonusProbability = 30;
    public int bonusLevelDistance = 400;

    [Header("Revive")]
    public float reviveClearDistance = 40;

    [Header("Camera")]
    public float cameraSpeed = 5;
}
