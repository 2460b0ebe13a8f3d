/*
 * MonoBehaviour that reports gameplay events to an HTTP statistics server as form POSTs. Init
 * builds the shared game and device fields into _postData, publishes the component as the static
 * Instance and selects the release base URL; SetDebug can switch to the test URL afterwards. Each
 * public event method builds a dictionary, usually starting from commonParam with the level, gold
 * and weapon fields. It then merges the shared fields through SetUseData, adds its own keys and
 * starts the PostUrl coroutine against the base URL plus the event name. PostUrl sends the fields
 * with WWWForm and WWW, and passes the response text to the optional callback only when the
 * request reports no error.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Net;
using UnityEngine;
using jalvoLia;
public class UrlController : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init, so it stays null until Init has run on some instance.
    /// </summary>
    public static UrlController Instance;

    private const string URLTEST = "http://192.168.2.180:8102";
    private const string URLRELEASE = "http://stats.example:8202";
    private bool _isDebug;
    /// <summary>
    /// Init assigns the release URL again, which undoes any SetDebug(true) made before it; SetDebug
    /// therefore has to come after Init to take effect.
    /// </summary>
    private string _url = URLRELEASE;
    /// <summary>
    /// Filled by SetGameUser and copied into every request by SetUseData.
    /// </summary>
    private Dictionary<string, string> _postData = new Dictionary<string, string>();
    void Awake()
    {

    }
    public void Init()
    {
        SetGameUser();
        Instance = this;
        _url = URLRELEASE;
    }
    /// <summary>
    /// 设置Debug
    /// </summary>
    public void SetDebug(bool isDebug)
    {
        // Besides choosing the base URL, _isDebug makes GetUrl log every URL it builds.
        _isDebug = isDebug;
        if (isDebug)
        {
            _url = URLTEST;
        }
        else
        {
            _url = URLRELEASE;
        }
    }
   
    #region 请求数据
    /// <summary>
    /// 设置统一请求参数
    /// </summary>
    public void SetGameUser()
    {
        // Cleared first so that a repeat call starts again from only these four fields.
        _postData.Clear();
        _postData["gameName"] = Application.productName;
        _postData["mac"] = SystemInfo.deviceUniqueIdentifier;
        _postData["version"] = Application.version;
        _postData["platform"] = "release";
    }
    public string GetIP()
    {
        string strHostName = Dns.GetHostName();   //得到主机名
        IPHostEntry ipEntry = Dns.GetHostEntry(strHostName);
        IPAddress[] addr = ipEntry.AddressList;
        return "111";
    }
    private static Dictionary<string, string> GetWeaponLv(Dictionary<string, string> data)
    {
        int[] weaponLevels = GameGlobalData.WeaponLevels;
        // Uses the same pairing as the analytics helper: the level is at the even index and the
        // fire value follows it, numbered 1, 3, 5 and so on.
        for (int i = 0; i < weaponLevels.Length; i++, i++)
        {
            var index = (i + 1);
            data["SECOND_WEAPON_" + index + "_LEVEL"] = weaponLevels[i].ToString();
            data["SECOND_WEAPON_" + index + "_FIRE"] = weaponLevels[i + 1].ToString();
        }
        return data;
    }
    private static Dictionary<string, string> GetMainWeaponLv(Dictionary<string, string> data)
    {
        data["MAIN_WEAPON_LEVEL"] = GameGlobalData.FireSpeedLevel.ToString();
        data["MAIN_WEAPON_FIRE"] = GameGlobalData.FirePowerLevel.ToString();
        return data;
    }
    private static Dictionary<string, string> GetGoldAndOfflineLv(Dictionary<string, string> data)
    {
        data["CoinCountLevel"] = GameGlobalData.CoinCountLevel.ToString();
        data["CoinOffLineLevel"] = GameGlobalData.CoinOffLineLevel.ToString();
        return data;
    }
    /// <summary>
    /// The arguments are stored under their own keys first, then the helpers add the weapon pair,
    /// main weapon and coin level keys read from GameGlobalData.
    /// </summary>
    private Dictionary<string, string> commonParam(string lvId, string failedTimes, string curGold, string speedLv, string fireLv, string totalFireValue)
    {
        Dictionary<string, string> dataPost = new Dictionary<string, string>();
        dataPost["lvId"] = lvId;
        dataPost["failedTimes"] = failedTimes;
        dataPost["curGold"] = curGold;
        dataPost["speedLv"] = speedLv;
        dataPost["fireLv"] = fireLv;
        dataPost["totalFireValue"] = totalFireValue;
        dataPost = GetWeaponLv(dataPost);
        dataPost = GetMainWeaponLv(dataPost);
        dataPost = GetGoldAndOfflineLv(dataPost);
        return dataPost;
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    /// <param name="isFirstPlay"></param>
    public void LoginStart(string isFirstPlay, Action<string> action = null)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // SetUseData uses Dictionary.Add, so the shared keys must not already be present; here
        // data is still empty.
        SetUseData(data);
        data["ip"] = GetIP();
        data["newGuide"] = isFirstPlay;
        data["deviceName"] = SystemInfo.deviceModel;
        data["deviceType"] = SystemInfo.deviceType.ToString();
        data["system"] = SystemInfo.operatingSystem;
        // The request runs as a coroutine on this component and stops if the GameObject is
        // deactivated or destroyed before the response arrives.
        StartCoroutine(PostUrl(GetUrl("loginStart"), data, action));
    }
    /// <summary>
    /// 加载完成
    /// </summary>
    /// <param name="isFirstPlay"></param>
    /// <param name="time"></param>
    public void LoginEnd(string isFirstPlay, int time, Action<string> action = null)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        SetUseData(data);
        data["newGuide"] = isFirstPlay;
        data["loadTime"] = time.ToString();
        StartCoroutine(PostUrl(GetUrl("loginEnd"), data, action));
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    /// <param name="curGold"></param>
    /// <param name="failedTimes"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="lvId"></param>
    /// <param name="totalFireValue"></param>
    public void StageStart(string curGold, string failedTimes, string speedLv, string fireLv,
         string lvId, string totalFireValue, string isFirstPlay, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        // The keys from commonParam do not overlap gameName, mac, version or platform, so the Add
        // calls in SetUseData succeed.
        SetUseData(data);
        data["newGuide"] = isFirstPlay;
        StartCoroutine(PostUrl(GetUrl("stageStart"), data, action));
    }
    /// <summary>
    /// 结束游戏
    /// </summary>
    /// <param name="curGold"></param>
    /// <param name="failedTimes"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="lvId"></param>
    /// <param name="status"></param>
    /// <param name="path"></param>
    /// <param name="totalFireValue"></param>
    /// <param name="suc"></param>
    /// <param name="weaponId"></param>
    /// <param name="wSpeedLv"></param>
    /// <param name="wFireLv"></param>
    public void StageEnd(string curGold, string failedTimes, string speedLv, string fireLv,
        string lvId, string status, string path, string totalFireValue, string suc,
        string weaponId, string wSpeedLv, string wFireLv, string items, string totalTime,
        string dropItems, string hasRetry, float progress, Action<string> action = null)
    {
        // The indexer assignments below overwrite any key with the same name without error, unlike
        // the Add calls in SetUseData.
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        data["status"] = status;
        data["path"] = path;
        data["suc"] = suc;
        data["weaponId"] = weaponId;
        data["wSpeedLv"] = wSpeedLv;
        data["wFireLv"] = wFireLv;
        data["items"] = items;
        data["total"] = totalTime;
        data["dropItems"] = dropItems;
        data["hasRetry"] = hasRetry;
        data["progress"] = progress.ToString();
        // Sends "1" whenever a temporary weapon id is set, meaning any value other than -1.
        data["maxWeapon"] = GameGlobalData.TempWeaponID == -1 ? "0" : "1";
        StartCoroutine(PostUrl(GetUrl("stageEnd"), data, action));
    }
    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="failedTimes"></param>
    /// <param name="lvId"></param>
    /// <param name="curGold"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="isVedio"></param>
    /// <param name="upgradeType"></param>
    /// <param name="totalFireValue"></param>
    public void Upgrade(string failedTimes, string lvId, string curGold, string speedLv, string fireLv,
        string isVedio, string upgradeType, string totalFireValue, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        // Upgrade and UpgradeGold build identical payloads; only the event name in the URL
        // differs.
        data["isVedio"] = isVedio;
        data["upgradeType"] = upgradeType;
        StartCoroutine(PostUrl(GetUrl("upgrade"), data, action));
    }
    /// <summary>
    /// 升级金币
    /// </summary>
    /// <param name="failedTimes"></param>
    /// <param name="lvId"></param>
    /// <param name="curGold"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="isVedio"></param>
    /// <param name="upgradeType"></param>
    /// <param name="totalFireValue"></param>
    /// <param name="action"></param>
    public void UpgradeGold(string failedTimes, string lvId, string curGold, string speedLv, string fireLv,
        string isVedio, string upgradeType, string totalFireValue, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        data["isVedio"] = isVedio;
        data["upgradeType"] = upgradeType;
        StartCoroutine(PostUrl(GetUrl("upgradeGold"), data, action));
    }
    /// <summary>
    /// 升级武器
    /// </summary>
    /// <param name="failedTimes"></param>
    /// <param name="lvId"></param>
    /// <param name="curGold"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="isVedio"></param>
    /// <param name="upgradeType"></param>
    /// <param name="totalFireValue"></param>
    /// <param name="weaponId"></param>
    /// <param name="action"></param>
    public void UpgradeWeapon(string failedTimes, string lvId, string curGold, string speedLv, string fireLv,
        string isVedio, string upgradeType, string totalFireValue, string weaponId, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        data["isVedio"] = isVedio;
        data["upgradeType"] = upgradeType;
        data["weaponId"] = weaponId;
        StartCoroutine(PostUrl(GetUrl("upgradeWeapon"), data, action));
    }
    /// <summary>
    /// 武器升满级
    /// </summary>
    /// <param name="failedTimes"></param>
    /// <param name="lvId"></param>
    /// <param name="curGold"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="totalFireValue"></param>
    /// <param name="weaponId"></param>
    /// <param name="action"></param>
    public void MaxWeapon(string failedTimes, string lvId, string curGold, string speedLv, string fireLv,
        string totalFireValue, string weaponId, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        // Unlike the other upgrade events, neither isVedio nor upgradeType is sent.
        data["weaponId"] = weaponId;
        StartCoroutine(PostUrl(GetUrl("maxWeapon"), data, action));
    }
    /// <summary>
    /// 获取离线金币
    /// </summary>
    /// <param name="failedTimes"></param>
    /// <param name="lvId"></param>
    /// <param name="curGold"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="totalFireValue"></param>
    /// <param name="getGold"></param>
    /// <param name="vedio"></param>
    /// <param name="action"></param>
    public void GetOfflineGold(string failedTimes, string lvId, string curGold, string speedLv,
       string fireLv, string totalFireValue, string getGold, string vedio, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        data["getGold"] = getGold;
        data["isVedio"] = vedio;
        StartCoroutine(PostUrl(GetUrl("getOfflineGold"), data, action));
    }
    /// <summary>
    /// 播放视频
    /// </summary>
    /// <param name="failedTimes"></param>
    /// <param name="lvId"></param>
    /// <param name="curGold"></param>
    /// <param name="speedLv"></param>
    /// <param name="fireLv"></param>
    /// <param name="vedioType"></param>
    /// <param name="path"></param>
    /// <param name="totalFireValue"></param>
    /// <param name="action"></param>
    public void ShowVedio(string failedTimes, string lvId, string curGold, string speedLv, string fireLv,
        string vedioType, string path, string totalFireValue, Action<string> action = null)
    {
        Dictionary<string, string> data = commonParam(lvId, failedTimes, curGold, speedLv, fireLv, totalFireValue);
        SetUseData(data);
        // path is also used by StageEnd; each request carries only its own copy.
        data["vedioType"] = vedioType;
        data["path"] = path;
        StartCoroutine(PostUrl(GetUrl("showVedio"), data, action));
    }
    #endregion
    /// <summary>
    /// 设置统一请求参数
    /// </summary>
    /// <param name="data"></param>
    private void SetUseData(Dictionary<string, string> data)
    {
        foreach (var item in _postData)
        {
            // Add throws ArgumentException if data already holds one of the shared keys.
            data.Add(item.Key, item.Value);
        }
    }
    /// <summary>
    /// 获取url
    /// </summary>
    /// <param name="eventName"></param>
    /// <returns></returns>
    private string GetUrl(string eventName)
    {
        // The event name is joined after a slash, for example the base URL followed by /stageEnd.
        string url = string.Format("{0}/{1}", _url, eventName);
        if (_isDebug)
        { UnityEngine.Debug.Log("UrlController url : " + url); }
        return url;
    }
    /// <summary>
    /// 获取网址
    /// </summary>
    /// <param name="domain"></param>
    /// <returns></returns>
    public static string GetHostIP(string domain)
    {
        domain = domain.Replace("http://", string.Empty).Replace("https://", string.Empty);
        Debug.Log(domain);
        IPHostEntry hostEntry = Dns.GetHostEntry(domain);
        // The first resolved address is wrapped with port 0 only to read it back as text.
        IPEndPoint ipEndPoint = new IPEndPoint(hostEntry.AddressList[0], 0);
        return ipEndPoint.Address.ToString();
    }
    IEnumerator PostUrl(string url, Dictionary<string, string> postData, Action<string> action)
    {
        WWWForm wwwForm = new WWWForm();
        foreach (var item in postData)
        {
            // Every dictionary entry becomes one form field in the POST body.
            wwwForm.AddField(item.Key, item.Value);
        }
        WWW www = new WWW(url, wwwForm);
        // Suspends the coroutine until the WWW request finishes.
        yield return www;
        // When error is set, the callback is not invoked at all.
        if (!string.IsNullOrEmpty(www.error))
        {
        }
        else if (action != null)
        {
            action(www.text);
        }

    }

}
