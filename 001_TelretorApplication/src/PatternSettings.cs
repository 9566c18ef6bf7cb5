/*
 * Stores per-room visual and layout settings in a ScriptableObject asset: gate meshes, camera and
 * fog colors, and fog ranges for each room type. It also holds counts and ranges for table size,
 * bubbles, boost spacing and car movement.
 */
using UnityEngine;

[CreateAssetMenu]
public class PatternSettings : ScriptableObject
{
    [Header("Gates")]
    public Mesh[] gatesChildRoom;
    public Mesh[] gatesKitchenRoom;
    public Mesh[] gatesWashroom;
    public Mesh[] gatesGarage;
    public Mesh[] gatesStreet;
    public Mesh[] gatesStore;
    public Mesh[] gatesCave;
    public Mesh[] gatesNewYear;

    [Header("Colors")]
    public Color childroomCameraColor;
    public Color childroomFog;

    public Color kitchenCameraColor;
    public Color kitchenFog;

    public Color washroomCameraColor;
    public Color washroomFog;

    public Color garageCameraColor;
    public Color garageFog;

    public Color streetCameraColor;
    public Color streetFog;

    public Color shopCameraColor;
    public Color shopFog;

    public Color caveCameraColor;
    public Color caveFog;

    public Color newYearCameraColor;
    public Color newYearFog;

    public Color bonusColor;

    [Header("Fog")]
    public float fogChildRoomStart;
    public float fogChildRoomEnd;

    [Space(10)]
    public float fogKitchenStart;
    public float fogKitchenEnd;

    [Space(10)]
    public float fogWashroomStart;
    public float fogWashroomEnd;

    [Space(10)]
    public float fogGarageStart;
    public float fogGarageEnd;

    [Space(10)]
    public float fogStreetStart;
    public float fogStreetEnd;

    [Space(10)]
    public float fogStoreStart;
    public float fogStoreEnd;

    [Space(10)]
    public float fogCaveStart;
    public float fogCaveEnd;

    [Space(10)]
    public float fogBonusStart;
    public float fogBonusEnd;

    [Space(10)]
    public float fogNewYearStart;
    public float fogNewYearEnd;

    public bool clearItems = true;

    [Header("Spawn")]
    public float visibilityDistance = 10;

    [Header("Table")]
    public float tableLength = 10;
    public float tableWidth = 20;

    [Header("Bubbles")]
    public int bubleMinCount = 1, bubleMaxCount = 3;
    public float bubleMinScale = 0.75f;
    public float bubleMaxScale = 1.25f;

    [Header("Boost")]
    public int patternsToBoost = 3;

    [Header("Cars")]
    public float minimumCarRotationTime = 3;
    /// <summary>
    /// Three fields share one declaration: the maximum rotation time of 6 plus a car radius and an
    /// X limit of 3 each.
    /// </summary>
    public float maximumCarRotationTime = 6, carRadius = 3, carXLimit = 3;

    [Header("Moveing Cars")]
    public float minCarTime = 1;
    public float maxCarTime = 4;
    public float movingCarX = 7.5f;
    public float movingCarY = 0.5f;
    [Space(20)]
    public float[] bridgeScales = new float[] { 0.25f, 0.33f, 0.5f };
}
