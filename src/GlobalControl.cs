/*
 * Holds process-wide static state: session flags, service URLs and text, the download record, the
 * permission object, identity parameters, user and location values, and bundle paths and names.
 * All fields are static and writable, so values last for the life of the process and any code can
 * overwrite them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalControl {

    public static bool InCar = false;
    public static bool isbackfromotherscene = false;
    public static bool oldUser = false;
    public static bool newDown = false;

    /// <summary>
    /// URL fields with no initializer stay null until assigned, unlike the fields below that start
    /// as string.Empty.
    /// </summary>
    public static string url_loc;
    public static string bookTestDriveURL;
    public static string teleURL;
    //预约试驾 填写页面URL
    public static string BillBookCarURL;
    //文本初始化URL
    public static string initURL;
    public static string operationURL;
    public static string ssssInfoURL;
    public static string carTypeURL;
    public static string cityProvinceURL;
    public static string enquiryURL;
    //全文件url 组合
    public static string UrlAll;
    public static string ShuomingContent_base;
    public static string ShuomingContent_base_sub;
    public static string ShuomingContent_car;
    public static string ShuomingContent_car_sub;

    public static string LoadFileSize;

    //文件包下载记录
    public static Dictionary<string, DocumentInfo> DocumentDic;
    /// <summary>
    /// Starts null until some code assigns it.
    /// </summary>
    public static Permission permission;

    public static string ROOTurl = "https://dms.vendor.example/";
    //日志
    public static string LogURL = "https://l.vendor.example/";
    public static bool isOnLine = true;
    public static string sdkVerson = "0";
    public static string operationVerson = "1";
    public static string operation = "1";

    //第三方应用的身份参数
    public static string uniqueID = string.Empty;
    //AgencyID 第三方经销商ID
    public static string agencyID = string.Empty;
    //测试项目编码
    public static string appId = string.Empty;
    //身份验证校验值token
    public static string token = string.Empty;

    /// <summary>
    /// userID, factory, province, city, city_id and bundleId start with fixed defaults, so code
    /// that reads them before any assignment gets those values rather than empty strings.
    /// </summary>
    public static string userID = "3175";
    public static string userName = string.Empty;
    //手机号
    public static string tele = string.Empty;
    public static string CAR_ID = string.Empty;
    public static string factory = "106";
    public static string province = "北京";
    public static string city = "北京";
    public static string city_id = "110100";

    public static string bundleId = "8421";
    /// <summary>
    /// The bundle fields come in path and name pairs per kind of bundle and all start empty.
    /// </summary>
    public static string SceneBundleName = string.Empty;
    public static string SceneName = string.Empty;
    public static string FormBundlePath = string.Empty;
    public static string FormBundleName = string.Empty;
    public static string FormName = string.Empty;
    public static string SoundBundlePath = string.Empty;
    public static string SoundBundleName = string.Empty;
    public static string InteriorBundlePath = string.Empty;
    public static string InteriorBundleName = string.Empty;
    public static string CarTestBundlePath = string.Empty;
    public static string CarTestBundleName = string.Empty;
}
