/*
 * Holds the button name strings; handlers index uiManager.BtnsDic with them to reach other
 * buttons' GameObjects and compare them with the current button.
 */
using UnityEngine;

public class ButtonName {

    public static string BtnModify = "btnModify";
    public static string BtnHotPoint = "btnHotPoint";
    public static string BtnEvaluate = "btnEvaluate";
    public static string BtnTest = "btnTest";
    public static string BtnShare = "btnShare";
    public static string BtnBookDrive = "btnBookDrive";
    public static string BtnAgency = "btnAgency";
    public static string BtnEnquiry = "btnEnquiry";
    public static string BtnPrice = "btnPrice";
    public static string BtnSelectCar = "btnSelectCar";
    public static string BtnRecover = "btnRecover";

    /// <summary>
    /// BtnAccSpeed, BtnDecSpeed and BtnWindTunnelTest are the keys the speed and wind tunnel
    /// handlers look up to learn which button is now current.
    /// </summary>
    public static string BtnAccSpeed = "btnSecondAccelerateSpeedTest";
    public static string BtnDecSpeed = "btnSecondDecelerateSpeedTest";
    public static string BtnWindTunnelTest = "btnSecondWindTunnelTest";
    public static string BtnEnduranceMileage = "btnSecondEnduranceMileage";
    public static string BtnColor = "btnSecondColor";
    public static string BtnHub = "btnSecondHub";
}
