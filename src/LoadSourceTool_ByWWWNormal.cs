/*
 * Loads the hotspot media list and three text lists (price, evaluation, advertise) for the current
 * car, and raises a "CheckSource" event once each kind is ready. For hotspots, LoadPointSource
 * compares the server list with a tab-separated cache index in persistentDataPath. It then either
 * raises the event at once or goes through RefreshHotPointSource, which rewrites the index and
 * queues picture coroutines. The queued coroutines share waitForDownloadList and waitCount, and
 * LoadSource starts them one by one. The GetXFromNet coroutines fetch XML from the server and pass
 * the parsed list to the matching loader.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using AssetBundles;
using System;

/// <summary>
/// 资源加载类的第一种方式，使用WWW加载
/// 这个类用来管理所有关于静态资源的管理
/// 主要负责 去加载 保存  展示
/// </summary>
public class LoadSourceTool_ByWWWNormal
{
	/// <summary>
	/// Shared state holder: this class sets its IsNeedRefresh flag, its IsAllowRefresh value picks
	/// the refresh path, and it runs every coroutine this class starts.
	/// </summary>
	private LoadSource loadSource;
	/// <summary>
	/// Keyed by hotspot name. It stays null until LoadPointSource or LoadHotpointWithoutSource
	/// builds it, so CurrentPointInfo returns null before either runs.
	/// </summary>
	private Dictionary<string, HotPointInfo> currentPointInfo = null;
	private HotPointListInfo serverPointInfo;
	/// <summary>
	/// Picture coroutines waiting to run, started from the end of the list toward the front.
	/// </summary>
	private List<IEnumerator> waitForDownloadList = new List<IEnumerator>();
	/// <summary>
	/// The VersonInfo.txt index in the hotspot folder, kept so RefreshHotPointSource can rewrite
	/// the same file LoadPointSource read.
	/// </summary>
	private FileInfo fileInfo = null;
	/// <summary>
	/// Count of queued coroutines still to finish; minus one, it is also the index of the next one
	/// to start.
	/// </summary>
	private int waitCount = 0;
	//拿到引用好进行数据操控
	public LoadSourceTool_ByWWWNormal(LoadSource ls)
	{
		loadSource = ls;
	}

	public Dictionary<string, HotPointInfo> CurrentPointInfo { get { return currentPointInfo; } }

	/// <summary>
	/// 加载热点资源列表
	/// </summary>
	public void LoadPointSource(HotPointListInfo list)
	{
		//每次加载之前 先确定一下此时的状态
		loadSource.IsNeedRefresh = -1;
		serverPointInfo = list;//这个是从服务器拿到的 当前应该获取的数据信息
		// The folder comes from the first server entry alone, so the list must hold at least one
		// entry. Example: a localPath of "car01/pic" becomes persistentDataPath + "/car01".
		string folderPath = serverPointInfo.hotPoint[0].localPath;
		folderPath = folderPath.Replace("/movie", string.Empty);//由于是图片文件夹 所以需要将 /movie 去掉
		folderPath = folderPath.Replace("/pic", string.Empty);//凡是去掉 /pic
		folderPath = Application.persistentDataPath + "/" + folderPath;//获取到文件夹本本地路径
		// A path that resolves outside persistentDataPath shows the no-source alert and stops
		// before any file is touched.
		if (!IsUnderDataPath(folderPath))
		{
			AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
			return;
		}
		if (!Directory.Exists(folderPath))
		{
			Directory.CreateDirectory(folderPath);
		}
		//获取到本地文件信息
		fileInfo = new FileInfo(folderPath + "/VersonInfo.txt");
		//现在把本地数据加载出来  拿字典存储起来
		currentPointInfo = new Dictionary<string, HotPointInfo>();
		if (fileInfo.Exists)//如果存在 正常读取
		{
			// Each line holds name, local path and version separated by tabs, the same layout
			// RefreshHotPointSource writes.
			StreamReader sr = fileInfo.OpenText();
			string temp = null;
			while ((temp = sr.ReadLine()) != null)
			{
				try
				{
					// A line with fewer than three fields throws before its entry is stored, so it
					// is logged and skipped; a repeated name keeps the last line.
					string[] strs = temp.Split('\t');
					currentPointInfo[strs[0]] = new HotPointInfo(strs[0], string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, strs[2]);
					currentPointInfo[strs[0]].localPath = strs[1];
				}
				catch (System.Exception e)
				{
					Debug.LogError(e);
				}
			}
			sr.Close();
			sr.Dispose();
		}
		//经过上面的过程读取后 我们拿到当前本地照片情况
		//从服务器上拿到信息。如果不相等 那直接更新
		if (currentPointInfo.Count != serverPointInfo.hotPoint.Length)
		{
			loadSource.IsNeedRefresh = 1;
		}
		//现在 有需要更新的吗？ 对比版本信息
		foreach (var item in serverPointInfo.hotPoint)
		{
			if (loadSource.IsNeedRefresh == 1)//如果IsNeedRefresh 为1 ——表示需要刷新 跳出循环
				break;
			if (currentPointInfo.ContainsKey(item.name))//包含 说明有的有的做判断
			{
				string localfilepath = Application.persistentDataPath + "/" + item.localPath + "/" + item.name;//获取本地存储文件夹路径+文件名

				// An entry counts as current only when the cached version equals the server
				// version and the file exists under the server's localPath, not the cached one.
				if (currentPointInfo[item.name].version.Equals(item.version) && File.Exists(localfilepath))
				{
					//版本一样 并且文件存在 则把联机数据里面的其他信息同步过来
					currentPointInfo[item.name].sourceURL = item.sourceURL;
					currentPointInfo[item.name].carTitle = item.carTitle;
					currentPointInfo[item.name].hotPointTitle = item.hotPointTitle;
					currentPointInfo[item.name].content = item.content;
					currentPointInfo[item.name].sourceType = item.sourceType;
					currentPointInfo[item.name].part = item.part;
					currentPointInfo[item.name].number = item.number;
				}
				else
				{
					//版本不一样 or 文件不存在 都需要刷新
					//指的说的是图片
					if (item.sourceType.Contains("movie"))
						continue;
					loadSource.IsNeedRefresh = 1;
					break;
				}
			}
			else//包含不 标识有新数据
			{
				loadSource.IsNeedRefresh = 1;
				break;
			}
		}

		//检查完毕看看是不是需要 更新咯
		if (loadSource.IsNeedRefresh == 1)
		{
			//如果可以更新 直接更新
			if (loadSource.IsAllowRefresh == 1 || loadSource.IsAllowRefresh == 0)
			{
				RefreshHotPointSource();
			}
			else if (loadSource.IsAllowRefresh == -1)
			{
				AlertUI.Instance.IsAgree = -1;
				AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NeedRefresh"].Head, GlobalControl.DocumentDic["NeedRefresh"].Content, "IsAllowRefresh", RefreshHotPointSource);
			}
		}
		else
		{
			// Nothing changed, so the cached files are used as they are and the hotspots are
			// reported ready.
			EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("HotPoint"));
		}
	}

	private void RefreshHotPointSource()
	{
		// The no-download path keeps only the names found both locally and on the server, takes
		// their server metadata with the local folder, and drops the local-only names.
		if (loadSource.IsAllowRefresh == 0)//代表 不更新图片
		{
			//删掉本地没有的
			List<string> removeList = new List<string>();
			// Every local name starts on the removal list; each one also found on the server is
			// taken off below.
			foreach (var item in currentPointInfo)
			{
				removeList.Add(item.Key);
			}

			//更新本地已有的
			foreach (var item in serverPointInfo.hotPoint)
			{
				if (currentPointInfo.ContainsKey(item.name))
				{
					// The local folder is kept because the file on disk sits there, while the rest
					// of the metadata, version included, comes from the server.
					string localPath = currentPointInfo[item.name].localPath;
					currentPointInfo[item.name] = new HotPointInfo(item.name, item.sourceURL, item.carTitle, item.hotPointTitle, item.content, item.sourceType, item.part, item.number, item.version);
					currentPointInfo[item.name].localPath = localPath;
					removeList.Remove(item.name);
				}
			}

			if (removeList.Count > 0)
			{
				foreach (var item in removeList)
				{
					currentPointInfo.Remove(item);
				}

			}

			//用本地数据显示
			UseLocalHotPointSource();

			return;
		}
		//清空TXT
		if (currentPointInfo.Count != 0)
		{
			fileInfo.Delete();
		}

		StreamWriter sw = fileInfo.CreateText();
		sw.Close();
		sw.Dispose();

		sw = fileInfo.AppendText();
		//经过上面的步骤 serverPointInfo 即是所有的联机数据
		foreach (var item in serverPointInfo.hotPoint)
		{
			string localfilepath = Application.persistentDataPath + "/" + item.localPath + "/" + item.name;
			// Entries whose path resolves outside persistentDataPath are neither written to the
			// index nor downloaded.
			if (!IsUnderDataPath(localfilepath))
			{
				Debug.LogError("Invalid hotpoint path: " + localfilepath);
				continue;
			}
			sw.WriteLine(item.name + "\t" + item.localPath + "\t" + item.version);
			//如果字典里包含 并且是只有内容更改的数据 则不处理
			if (currentPointInfo.ContainsKey(item.name))
			{
				if (currentPointInfo[item.name].version.Equals(item.version) && File.Exists(localfilepath))
				{
					currentPointInfo.Remove(item.name);
					continue;
				}
				else
				{
					currentPointInfo.Remove(item.name);
				}
			}//如果不包含 或者版本不一样 需要下载

			if (!Directory.Exists(Application.persistentDataPath + "/" + item.localPath))
			{
				Directory.CreateDirectory(Application.persistentDataPath + "/" + item.localPath);
			}

			// Only picture entries are queued; other types get their folder and index line but no
			// download.
			if (item.sourceType.Contains("pic"))
			{
				waitForDownloadList.Add(ReadPointSource(item.sourceURL, localfilepath));
			}
		}

		// Files of names the server dropped are deleted, each path checked against
		// persistentDataPath first.
		if (currentPointInfo.Count > 0)
		{
			foreach (var item in currentPointInfo)
			{
				string filepath = Application.persistentDataPath + "/" + item.Value.localPath + "/" + item.Value.name;
				if (IsUnderDataPath(filepath))
				{
					File.Delete(filepath);
				}
			}
		}

		currentPointInfo.Clear();

		// The dictionary is rebuilt from the full server list, so entries still downloading
		// already appear in it.
		foreach (var item in serverPointInfo.hotPoint)
		{
			currentPointInfo[item.name] = new HotPointInfo(item.name, item.sourceURL, item.carTitle, item.hotPointTitle, item.content, item.sourceType, item.part, item.number, item.version);
			currentPointInfo[item.name].localPath = item.localPath;
		}


		sw.Close();
		sw.Dispose();

		waitCount = waitForDownloadList.Count;
		// The queue runs from last to first, one at a time, and each finished download starts the
		// one before it. With nothing queued the hotspots are done at once.
		if (waitCount == 0)
		{
			EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("HotPoint"));
			return;
		}
		loadSource.StartCustomCoroutine(waitForDownloadList[waitCount - 1]);
	}
	//判断路径是否位于 persistentDataPath 之内
	private static bool IsUnderDataPath(string path)
	{
		try
		{
			// The root ends with one separator so that a sibling folder sharing the prefix does
			// not match: with root "/data/app", "/data/app2/x" fails while "/data/app/x" passes.
			// GetFullPath resolves ".." segments first, and any exception it throws counts as
			// outside.
			string root = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}

	//加载 已下载的
	private void UseLocalHotPointSource()
	{
		//首先判断字典个数 是不是0
		if (currentPointInfo.Count == 0)
		{
			// With nothing cached the app goes back.
			BackToApp.Instance.BackMethod();
			return;
		}

		string url = string.Empty;

		foreach (var item in currentPointInfo)
		{
			if (item.Value.sourceType.Contains("movie"))
			{
				continue;
			}
			//遍历字典 获取游戏视图里面东西
			url = "file:///" + Application.persistentDataPath + "/" + item.Value.localPath + "/" + item.Value.name;
			//加载图片
			waitForDownloadList.Add(ReadPointSource(url, url));
		}

		waitCount = waitForDownloadList.Count;
		if (waitCount == 0)
		{
			EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("HotPoint"));
			return;
		}
		loadSource.StartCustomCoroutine(waitForDownloadList[waitCount - 1]);
	}

	//--------------------------WWW 获取资源
	private IEnumerator ReadPointSource(string url, string localPath)
	{
		WWW www = new WWW(url);
		yield return www;
		// On an error the alert is shown and waitCount is not reduced, so no later coroutine
		// starts and no hotspot CheckSource event is raised.
		if (www.error != null)
		{
			Debug.LogError(www.error);
			//静态 获取数据失败 是不可恢复的 
			AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
			yield break;
		}
		// Example with three queued: index 2 runs first; when it finishes waitCount is 2 and index
		// 1 starts, then index 0, and the third finish reaches 0.
		waitCount--;
		if (loadSource.IsAllowRefresh == 1)
		{
			//把数据存储到本地 如果是从本地加载 那就是重复存储
			File.WriteAllBytes(localPath, www.bytes);
		}

		if (waitCount == 0)
		{
			// The list is emptied only after the last one finishes, so the next batch starts from
			// an empty list.
			waitForDownloadList.Clear();
			EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("HotPoint"));
		}
		else
		{
			loadSource.StartCustomCoroutine(waitForDownloadList[waitCount - 1]);
		}
	}

	//-----------------WWW 获取配置文件
	//从服务端拿到配置信息 
	public IEnumerator GetHotPointInfoFromNet()
	{
		WWW www = new WWW(GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/HotPointInfo.xml");
		yield return www;
		if (www.error != null)
		{
			AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
			yield break;
		}
		// The parsed list bypasses the cache check and the local files entirely.
		LoadHotpointWithoutSource(XmlToObj.XmlToHotPointListInfo(www.text));
	}

	//不做任何 本地文件的操作
	private void LoadHotpointWithoutSource(HotPointListInfo list)
	{
		currentPointInfo = new Dictionary<string, HotPointInfo>();
		serverPointInfo = list;
		for (int i = 0; i < serverPointInfo.hotPoint.Length; i++)
		{
			// Entries are the server objects themselves, and a repeated name keeps the later one.
			currentPointInfo[serverPointInfo.hotPoint[i].name] = serverPointInfo.hotPoint[i];
		}

		EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("HotPoint"));
	}

	/// <summary>
	/// Filled by LoadTextSource and read through the properties below.
	/// </summary>
	private List<PriceInfo> currentPriceInfo = new List<PriceInfo>();
	private List<EvaluateInfo> currentEvaluateInfo = new List<EvaluateInfo>();
	private List<AdvertiseInfo> currentAdvertiseInfo = new List<AdvertiseInfo>();
	public List<PriceInfo> CurrentPriceInfo { get { return currentPriceInfo; } }
	public List<EvaluateInfo> CurrentEvaluateInfo { get { return currentEvaluateInfo; } }
	public List<AdvertiseInfo> CurrentAdvertiseInfo { get { return currentAdvertiseInfo; } }

	/// <summary>
	/// The runtime type of list picks which of the three lists is filled and which name goes into
	/// the CheckSource event.
	/// </summary>
	public void LoadTextSource(TextInfoList list)
	{
		string name = string.Empty;


		if (list is PriceListInfo)
		{
			// An empty list shows the no-source alert and raises no event.
			if ((list as PriceListInfo).priceList.Length == 0)
			{
				AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
				return;
			}
			// Entries are appended. Nothing here clears the lists, so a second call adds to what
			// an earlier call left.
			for (int i = 0; i < (list as PriceListInfo).priceList.Length; i++)
			{
				currentPriceInfo.Add(new PriceInfo((list as PriceListInfo).priceList[i].price, (list as PriceListInfo).priceList[i].info));
			}
			name = "Price";

		}
		else if (list is AdvertiseListInfo)
		{
			if ((list as AdvertiseListInfo).advertiseList.Length == 0)
			{
				AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
				return;
			}
			for (int i = 0; i < (list as AdvertiseListInfo).advertiseList.Length; i++)
			{
				currentAdvertiseInfo.Add(new AdvertiseInfo((list as AdvertiseListInfo).advertiseList[i].info, (list as AdvertiseListInfo).advertiseList[i].url));
			}


			name = "Advertise";

		}
		else if (list is EvaluateListInfo)
		{
			if ((list as EvaluateListInfo).evaluateList.Length == 0)
			{
				AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
				return;
			}
			for (int i = 0; i < (list as EvaluateListInfo).evaluateList.Length; i++)
			{
				currentEvaluateInfo.Add(new EvaluateInfo((list as EvaluateListInfo).evaluateList[i].info, (list as EvaluateListInfo).evaluateList[i].text));
			}
			name = "Evaluate";
		}

		EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent(name));
	}


	public IEnumerator GetPriceInfoFromNet()
	{
		// Same request and failure handling as GetHotPointInfoFromNet, fetching PriceInfo.xml and
		// handing the parsed list to LoadTextSource.
		WWW www = new WWW(GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/PriceInfo.xml");
		yield return www;
		if (www.error != null)
		{
			AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
			yield break;
		}

		LoadTextSource(XmlToObj.XmlToPriceListInfo(www.text));
	}

	public IEnumerator GetEvaluateInfoFromNet()
	{
		// Fetches EvaluateInfo.xml; LoadTextSource fills currentEvaluateInfo from it.
		WWW www = new WWW(GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/EvaluateInfo.xml");
		yield return www;
		if (www.error != null)
		{
			AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
			yield break;
		}

		LoadTextSource(XmlToObj.XmlToEvaluateListInfo(www.text));
	}



	public IEnumerator GetAdvertiseInfoFromNet()
	{
		// Fetches AdvertiseInfo.xml; LoadTextSource fills currentAdvertiseInfo from it.
		WWW www = new WWW(GlobalControl.UrlAll + Utility.GetPlatformName() + "/" + GlobalControl.CAR_ID + "/AdvertiseInfo.xml");
		yield return www;
		if (www.error != null)
		{
			AlertUI.Instance.SetAlert(GlobalControl.DocumentDic["NoSource"].Head, GlobalControl.DocumentDic["NoSource"].Content, "GoBack", null);
			yield break;
		}

		LoadTextSource(XmlToObj.XmlToAdvertiseListInfo(www.text));
	}

}
