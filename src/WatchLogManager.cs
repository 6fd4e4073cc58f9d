/*
 * Sends user-action logs and lookup requests to the server with Unity's WWW, building every
 * request from a dictionary of fields read mostly from GlobalControl. The public methods fill that
 * dictionary and start a coroutine on LoadSource.Instance. Post sends a form and Get sends a query
 * string; both retry on failure and pass the parsed JsonToObj to the caller's callback on success.
 * GetWithoutCallback sends requests without a callback and, for the init request, stores the
 * returned uid, token and factory in GlobalControl. Later requests send whatever uid and token
 * GlobalControl holds at the moment they are built.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using System;
using System.Collections.Generic;

public class WatchLogManager
{
	//对客流的操作
	#region 统计

	private static Dictionary<string, int> ct;//这个字典 用来判断是否需要对 客流统计 按钮计数进行加1 客流统计数据存储  

	//客流统计
	#region 预约试驾
	public void PostLogBookTestDrive(JTOCallback callback)
	{
		// Dictionary.Add throws on a repeated key, so each field name is added once.
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("dealer", GlobalControl.agencyID);
		post.Add("car", GlobalControl.CAR_ID);
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("username", GlobalControl.userName);
		post.Add("phone", GlobalControl.tele);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		// A retriesLeft of 5 allows up to five retries after the first failure, six attempts in total.
		LoadSource.Instance.StartCustomCoroutine(Post(GlobalControl.ROOTurl + GlobalControl.bookTestDriveURL, post, callback, 5));

	}
	#endregion

	#region 电话咨询
	/// <summary>
	/// Same flow as PostLogBookTestDrive with a shorter field set and the teleURL endpoint.
	/// </summary>
	public void PostLogTele(JTOCallback callback)
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("dealer", GlobalControl.agencyID);
		post.Add("car", GlobalControl.CAR_ID);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		LoadSource.Instance.StartCustomCoroutine(Post(GlobalControl.ROOTurl + GlobalControl.teleURL, post, callback, 5));
	}
	#endregion

	#region 申购车辆
	/// <summary>
	/// Unlike the other posts, the user name comes from the name argument. Version and OS are sent
	/// as v_operation and operation rather than oper, and bundleid is not sent.
	/// </summary>
	public void PostLogBillBookCar(JTOCallback callback, string name)
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("dealer", GlobalControl.agencyID);
		post.Add("car", GlobalControl.CAR_ID);
		post.Add("username", name);
		post.Add("phone", GlobalControl.tele);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("v_operation", GlobalControl.operationVerson);
		post.Add("operation", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		LoadSource.Instance.StartCustomCoroutine(Post(GlobalControl.ROOTurl + GlobalControl.BillBookCarURL, post, callback, 5));
	}
	#endregion

	#region 车辆询价
	/// <summary>
	/// Sends car and dealer as car_id and dealer_id, with no uid or token.
	/// </summary>
	public void PostLogEnquiry(JTOCallback callback)
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		post.Add("car_id", GlobalControl.CAR_ID);
		post.Add("dealer_id", GlobalControl.agencyID);
		post.Add("username", GlobalControl.userName);
		post.Add("phone", GlobalControl.tele);
		LoadSource.Instance.StartCustomCoroutine(Post(GlobalControl.ROOTurl + GlobalControl.enquiryURL, post, callback, 5));
	}
	#endregion

	#region 公共方法
	/// <summary>
	/// Sends only when GlobalControl.isOnLine is true; a failure is logged and the response is not
	/// read.
	/// </summary>
	private IEnumerator PostWithoutCallback(string url, Dictionary<string, string> post)
	{
		if (GlobalControl.isOnLine)
		{
			WWWForm form = new WWWForm();
			//添加参数 
			foreach (KeyValuePair<string, string> post_arg in post)
			{
				form.AddField(post_arg.Key, post_arg.Value);
			}
			WWW www = new WWW(url, form);
			yield return www;
			if (www.error != null)
			{
				Debug.Log("GET请求失败 :" + www.error);
			}
			else if (!string.IsNullOrEmpty(www.text))
			{
			}
		}
	}

	/// <summary>
	/// On an error the method restarts itself with retriesLeft-1. The no-network hint shows only
	/// once retriesLeft reaches 0, and the callback runs only on success.
	/// </summary>
	private IEnumerator Post(string url, Dictionary<string, string> dic, JTOCallback callback, int retriesLeft)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in dic)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		Debug.Log(url);
		yield return www;
		// The response text is logged before the error check, so it is logged on failure too.
		Debug.Log(www.text);
		if (www.error != null)
		{
			if (retriesLeft <= 0)
			{
				HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["NoNetWork"].Content, null));
				yield break;
			}
			retriesLeft--;
			// The retry starts at once with no delay, as a separate coroutine on LoadSource, and
			// this one then ends.
			LoadSource.Instance.StartCustomCoroutine(Post(url, dic, callback, retriesLeft));
			Debug.Log(www.error);
		}
		else
		{
			// Post does not check the response contents; the callback gets whatever JsonToObj
			// parses.
			callback(new JsonToObj(www.text));
		}
	}

	#endregion
	#endregion

	#region 用于标识用户

	public void GetTokenInfo()
	{
		// These three calls run first because their results go into the request fields below.
		InitUniqueId();
		InitBundleID();
		InitOperating();
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("m", GlobalControl.uniqueID);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		post.Add("car", GlobalControl.CAR_ID);
		// GetWithoutCallback's initURL branch handles the response and stores uid, token and
		// factory; when offline nothing is sent and those values stay as they were.
		LoadSource.Instance.StartCustomCoroutine(GetWithoutCallback(GlobalControl.ROOTurl + GlobalControl.initURL, post));
	}



	/// <summary>
	/// 获取唯一ID
	/// </summary>
	public void InitUniqueId()
	{		
		string platform = Utility.GetPlatformName();
		// Only Android sets uniqueID here; on iOS and every other platform it keeps its current
		// value.
		if (platform.Equals("Android"))
		{ 
			GlobalControl.uniqueID = GetMacAddress();
		}
		else if (platform.Equals("iOS"))
		{
		}
	}

	/// <summary>
	/// 获取包名
	/// </summary>
	public void InitBundleID()
	{
		string platform = Utility.GetPlatformName();
		if (platform.Equals("Android"))
		{
			GlobalControl.bundleId =  GetAndroidBundleID();
		}
		else if (platform.Equals("iOS"))
		{
			GlobalControl.bundleId = BundleVersionBindings.BundleID;
		}
		// A null or empty result falls back to the fixed default below, so bundleId is never empty
		// after this runs.
		if (GlobalControl.bundleId  == null || GlobalControl.bundleId.Equals(string.Empty))
		{
			GlobalControl.bundleId = "com.ios.demo";
		}
	}

	/// <summary>
	/// 获取操作系统版本
	/// </summary>
	public void InitOperating()
	{
		// Unity's operating system description, sent as oper or operation in the requests.
		GlobalControl.operation = SystemInfo.operatingSystem;
	}

	#region JAVA

	public static string GetMacAddress()
	{
		// Calls the static GetMAC method of that Java class through Unity's Android bridge, so
		// that class must be present in the Android build.
		AndroidJavaClass odClass = new AndroidJavaClass("com.unity3d.GetMac.MainActivity");
		//静态调用		
		return odClass.CallStatic<string>("GetMAC");
	}


	public static string GetAndroidBundleID()
	{
		// Off Android the Java bridge is not used and an empty string is returned, which
		// InitBundleID replaces with its default.
		if (Application.platform != RuntimePlatform.Android)
		{
			return string.Empty;
		}

		// Walks from UnityPlayer.currentActivity to the application context and asks it for the
		// package name.
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

		return context.Call<string>("getPackageName");
	}
	#endregion

	#endregion


	#region 日志回传

	/// <summary>
	/// Sends the location string as loc through the retrying Get; the callback gets the parsed
	/// response.
	/// </summary>
	public void GetLogCityProvince(string loc, JTOCallback callback)
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("factory", GlobalControl.factory);
		post.Add("loc", loc);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		LoadSource.Instance.StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.cityProvinceURL, post, callback, 5));
	}
	public void GetLogOperation(string _key, string _value)
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("carid", GlobalControl.CAR_ID);
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		string[] keyParts = _key.Split('.');
		// A key with exactly one dot sends its first part as the field name: "seat.front" with
		// value "2" adds seat=2. If that first part equals a key already added, such as uid, Add
		// throws.
		if (keyParts.Length == 2)
		{
			post.Add(keyParts[0], _value);
		}
		else
		{
			// Known keys map to one field each. share_open, share, save, testdrive_open,
			// dealer_open and bill_open send "1" and ignore _value. An unknown key adds nothing,
			// but the request is still sent with the base fields.
			switch (_key)
			{
				case "color":
					post.Add("colorid", _value);
					break;
				case "hub":
					post.Add("wheelhub", _value);
					break;
				case "evaluation":
					post.Add("evaluation", _value);
					break;
				case "wind_tunnel_test":
					post.Add("wind_tunnel_test", _value);
					break;
				case "accelerate_test":
					post.Add("accelerate_test", _value);
					break;
				case "decelerate_test":
					post.Add("decelerate_test", _value);
					break;
				case "mileage_test":
					post.Add("mileage_test", _value);
					break;
				case "share_open":
					post.Add("share_open", "1");
					break;
				case "share":
					post.Add("share", "1");
					break;
				case "save":
					post.Add("save", "1");
					break;
				case "testdrive_open":
					post.Add("testdrive_open", "1");
					break;
				case "dealer_open":
					post.Add("dealer_open", "1");
					break;
				case "bill_open":
					post.Add("bill_open", "1");
					break;
				case "price":
					post.Add("price", _value);
					break;
				
			}
		}
		// This is sent to LogURL, so the ROOTurl + operationURL branch inside GetWithoutCallback does
		// not match it.
		LoadSource.Instance.StartCustomCoroutine(GetWithoutCallback(GlobalControl.LogURL + GlobalControl.operationURL, post));
	}
	/// <summary>
	/// carid defaults to an empty string, which is still sent as an empty car field.
	/// </summary>
	public void GetLog4SInfo(JTOCallback callback,string carid = "")
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("factory", GlobalControl.factory);
		post.Add("province", GlobalControl.province);
		post.Add("city", GlobalControl.city);
		post.Add("car", carid);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		LoadSource.Instance.StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.ssssInfoURL, post, callback, 5));
	}
	/// <summary>
	/// dealer defaults to empty and is still sent; the car goes as car_id from GlobalControl.
	/// </summary>
	public void GetLogCarType(JTOCallback callback,string dealer = "")
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("uid", GlobalControl.userID);
		post.Add("token", GlobalControl.token);
		post.Add("factory", GlobalControl.factory);
		post.Add("province", GlobalControl.province);
		post.Add("city", GlobalControl.city);
		post.Add("dealer", dealer);
		post.Add("car_id", GlobalControl.CAR_ID);
		post.Add("v_sdk", GlobalControl.sdkVerson);
		post.Add("oper", GlobalControl.operation);
		post.Add("appid", GlobalControl.appId);
		post.Add("bundleid", GlobalControl.bundleId);
		LoadSource.Instance.StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.carTypeURL, post, callback, 5));
	}

	#region 公共方法
	//这个方法不用管返回值
	private IEnumerator GetWithoutCallback(string url, Dictionary<string, string> post)
	{
		// When offline the coroutine ends without sending, and request errors are dropped without
		// logging.
		if (GlobalControl.isOnLine)
		{
			string query = string.Empty;
			foreach (KeyValuePair<string, string> post_arg in post)
			{
				// Only values are URL-escaped, keys go in as written, and the trailing "&" is cut
				// below: {a:1, b:2} gives "a=1&b=2".
				query += post_arg.Key + "=" + WWW.EscapeURL(post_arg.Value) + "&";
			}
			// An empty dictionary would leave query empty and make Substring throw; every caller
			// here adds fields first.
			query = query.Substring(0, query.Length - 1);
			Debug.Log(url);
			WWW www = new WWW(url + "?" + query);
			yield return www;
			if (www.error != null)
			{
				yield break;
			}
			if (!string.IsNullOrEmpty(www.text))
			{
				// The request URL decides how the response is parsed.
				if (url.Equals(GlobalControl.ROOTurl + GlobalControl.operationURL))
				{
					JsonToObj response = new JsonToObj(www.text, "Opertation");
				               
				}
				else if (url.Equals(GlobalControl.ROOTurl + GlobalControl.initURL))
				{
					JsonToObj response = new JsonToObj(www.text, "Init");
					// A non-null errmsg leaves the stored uid, token and factory as they were.
					if (response.initInfo.errmsg != null)
					{
						Debug.LogError("提交失败");
					}
					else
					{
						GlobalControl.userID = response.initInfo.uid;
						GlobalControl.token = response.initInfo.token;
						GlobalControl.factory = response.initInfo.factory_id;
					}
				}
			}
		}
	}

	private IEnumerator Get(string url, Dictionary<string, string> dic, JTOCallback callback, int retriesLeft)
	{
		string query = string.Empty;
		foreach (KeyValuePair<string, string> post_arg in dic)
		{
			query += post_arg.Key + "=" + WWW.EscapeURL(post_arg.Value) + "&";
		}
		query = query.Substring(0, query.Length - 1);
		Debug.Log(url);
		WWW www = new WWW(url + "?" + query);
		// The wait hint is shown on every attempt and turned off only on success; after the last
		// failure the no-network hint is shown instead.
		HintManager.Instance.Show(new HintMode(HintMode.EHintType.wait, null));
		yield return www;
		if (www.error != null)
		{
			if (retriesLeft <= 0)
			{
				HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["NoNetWork"].Content, null));
				yield break;
			}
			retriesLeft--;
			LoadSource.Instance.StartCustomCoroutine(Get(url, dic, callback, retriesLeft));
			Debug.Log(www.error);
		}
		else
		{
			HintManager.Instance.Off(new HintMode(HintMode.EHintType.wait,null));
			Debug.Log(www.text);
			// The callback runs after the wait hint is turned off.
			callback(new JsonToObj(www.text));
		}
	}

	#endregion
	#endregion

}
