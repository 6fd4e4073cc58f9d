/*
 * Holds name strings for car scene nodes in three groups: general parts, the animated parts
 * prefixed Ani_, and the shell lights.
 */
using UnityEngine;

public class CarNodeName {

    public static string CarModel = "CarModel";
    public static string Interior = "Interior";
    public static string CarShell = "CarShell";
    public static string Hub = "Hub";
    public static string Road = "Road";
    public static string WindSpeed = "WindSpeed";
    public static string CarLight = "CarLight";
    public static string InCarBall = "InCarBall";

    public static string Ani_DoorFL = "Ani_DoorFL";
    public static string Ani_DoorFR = "Ani_DoorFR";
    public static string Ani_DoorBL = "Ani_DoorBL";
    public static string Ani_DoorBR = "Ani_DoorBR";
    public static string Ani_Skylight = "Ani_Skylight";
    public static string Ani_Trunk = "Ani_Trunk";

    /// <summary>
    /// The four shell light names use the same FL, FR, BL and BR suffixes as the four door names.
    /// </summary>
    public static string Shell_LightFL = "Shell_LightFL";
    public static string Shell_LightFR = "Shell_LightFR";
    public static string Shell_LightBL = "Shell_LightBL";
    public static string Shell_LightBR = "Shell_LightBR";
}
