/*
 * Keeps the car engine audio name as one shared static string.
 */
using UnityEngine;

public class AudioName  {
    public static string CarEngine = "CarEngine";
}
