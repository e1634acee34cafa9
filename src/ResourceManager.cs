/*
 * Tracks two groups of numbered asset bundles, the required group and the extra group. CSV configs
 * map asset keys to bundle versions, and bundles are downloaded one at a time by a coroutine that
 * Update advances once per frame. iState picks between loading only locally cached bundles (1) and
 * downloading every bundle (2); iType picks the group; iOnWWW blocks new steps while a download
 * runs. Cached counts persist in PlayerPrefs. Prefab, texture and audio lookups try the loaded
 * bundle first and fall back to Resources. Init must run first, and the required config should be
 * loaded before the extra one, because extra versions are offset by the required bundle count.
 */
using UnityEngine;

using System.Collections;

using HT;


using System.Collections.Generic;




public class ResourceManager : MonoBehaviour

{

    /// <summary>
    /// Copied into iStartVer by Init. Update steps over versions up to this number without
    /// downloading them, so an extra entry of 5 skips extra bundles 1 to 5.
    /// </summary>
    public readonly int[] START_VER = { 0, 5};

    /// <summary>
    /// Update also steps over versions while this value exceeds the compared count. Both entries
    /// are 0, so that test never triggers.
    /// </summary>
    public readonly int[] SKIP_VER = { 0, 0 };



    /// <summary>
    /// The local version that IsNeedUpdate compares against, part by part.
    /// </summary>
    public const string BASE_VER = "1.0.7";

    public const int FULL_VER = 5;



    public const int RES_VER = 0;

    /// <summary>
    /// These type constants index every per-type array. The extra group is stored after the
    /// required one in iAssetBudle.
    /// </summary>
    public const int RES_TYPE_MUST = 0;

    public const int RES_TYPE_EXTRA = 1;

    public const int RES_TYPE_MAX = 2;



    /// <summary>
    /// File name prefix for each group. LoadVerPackge appends the version as three digits, so
    /// "data" with version 7 becomes "data007".
    /// </summary>
    public readonly string[] RES_PATH = {"upda",

                                         "data" }; // 存储的路径

    /// <summary>
    /// Indexed by type; each entry is the PlayerPrefs key that holds that group's highest cached
    /// version.
    /// </summary>
    public readonly string[] RES_SAVE = { "resVer",

                                         "downVer"}; // PlayerPrefs 的保存列表



    /// <summary>
    /// Inserted between the base URL and the file name when a download URL is built.
    /// </summary>
    public const string PLATPATH = "Android/";



    /// <summary>
    /// Per type, the highest version that Update skips. It is raised by LoadConfig when the
    /// config's lowest version is above 1.
    /// </summary>
    ushort[] iStartVer = null;



    string iResourceHttp = "http://203.0.113.10:8080/CliSet/";

    /// <summary>
    /// Read when each download starts, so a change affects only downloads that begin afterwards.
    /// </summary>
    public string ResourceHttp

    {

        get { return iResourceHttp; }

        set { iResourceHttp = value; }

    }

    /// <summary>
    /// Maps an asset key to its bundle version and cached object. Version 0, as in entries added
    /// from Resources, means no bundle holds the key; -1 marks a key whose load failed.
    /// </summary>
    Dictionary<string, ResourceTexture> iMapTexture = null;



    /// <summary>
    /// Flat bundle array. Required version v sits at index v - 1, and extra version v at index
    /// (required count + v - 1).
    /// </summary>
    AssetBundle[] iAssetBudle = null;

    ushort[] iBudleCount = null;//资源的数量

    ushort[] iLoadedBudle = null;//本次启动已经加载的文件数量

    ushort[] iCachedCount = null;//本次启动检测到本地已经存储的文件数量



    byte iState = 0; // 0 = 空闲, 1 = 暴力加载, 2 = 升级加载



    /// <summary>
    /// The group that Update works through, either RES_TYPE_MUST or RES_TYPE_EXTRA.
    /// </summary>
    byte iType = 0;



    /// <summary>
    /// True while GetVerPackge is running. Update takes no step meanwhile, so only one download is
    /// in flight at a time.
    /// </summary>
    bool iOnWWW = false;



    EventDelegate.Callback iOnNo = null;

    EventDelegate.Callback iOnFinnished = null;



    public GameObject preUI = null;

    DownloadUI iUIDownload = null;



    /// <summary>
    /// The per-type arrays are null until this runs, and every other method indexes them.
    /// </summary>
    public void Init()

    {

        iMapTexture = new Dictionary<string, ResourceTexture>();

        iState = 0; iOnWWW = false;

        iCachedCount = new ushort[RES_TYPE_MAX];

        iBudleCount = new ushort[RES_TYPE_MAX];

        iLoadedBudle = new ushort[RES_TYPE_MAX];

        iStartVer = new ushort[RES_TYPE_MAX];

        for (int i = 0; i < RES_TYPE_MAX; i++)

        {

            iBudleCount[i] = 0;

            iLoadedBudle[i] = 0;

            iCachedCount[i] = (ushort) PlayerPrefs.GetInt(RES_SAVE[i], 0); // 读取本地存储数值

            iStartVer[i] = (ushort)START_VER[i];

        }

    }



    public void LoadExtraConfig(ByteReader reader)
    {
        LoadConfig(reader, RES_TYPE_EXTRA);
    }
    public void LoadMustConfig(ByteReader reader)
    {
        LoadConfig(reader, RES_TYPE_MUST);
    }

    /// <summary>
    /// Each CSV row holds a key and a version. The highest version per type becomes that group's
    /// bundle count, and extra versions are shifted by the required count. For example, with 3
    /// required bundles, the extra row "x,2" is stored as version 5, which is iAssetBudle index 4.
    /// When a key appears more than once, the higher stored version wins.
    /// </summary>
    void LoadConfig(ByteReader reader, int type)

    {

        // Starts at ushort.MaxValue so that the first row always lowers it to a real version.
        int ast = ushort.MaxValue;

        int ii = 0;

        if (reader != null)

        {

            BetterList<string> values = reader.ReadCSV();
            while (values != null)
            {

                string key = values[0];
                if (!string.IsNullOrEmpty(key))
                {

                    ResourceTexture text = new ResourceTexture();

                    int ver = GameLoader.StringToInt32(values[1], 0);

                    text.ver = ver;

                    if (ver > iBudleCount[type]) // 记录该文件类型最大的文件数量

                        iBudleCount[type] = (ushort) ver;

                    if (ast > ver) // 取得文件最初的版本号

                        ast = ver;

                    if (type > 0)

                        text.ver = text.ver + iBudleCount[type - 1];

                    if (iMapTexture.ContainsKey(key))

                    {

                        ver = iMapTexture[key].ver;

                        if (ver < text.ver)

                            iMapTexture[key] = text;

                    }

                    else

                        iMapTexture.Add(key, text);

                }

                values = reader.ReadCSV();

                ii++;

            }
            // For example, if the lowest version in the config is 4, iStartVer becomes 3, so
            // versions 1 to 3 are skipped.
            if (iStartVer[type] < ast - 1) // 取得该文件类型跳过的文件数量

                iStartVer[type] = (ushort)(ast - 1);

            if (iCachedCount[type] > iBudleCount[type]) // 如比实际数量小，则及时纠正

                iCachedCount[type] = iBudleCount[type];

            // Resets the download state so that LoadPackges can start a fresh cached-only pass.
            iState = 0; iOnWWW = false;

            LoadPackges();
        }

    }



    public DownloadUI GetDownloadUI()
    {
        if (iUIDownload != null)
        {
            return iUIDownload;
        }

        return null;

    }



    /// <summary>
    /// Switches to the required group in state 2. Update then downloads every required bundle and
    /// calls endFunc once it reaches the bundle count.
    /// </summary>
    public void StartMUpdate(EventDelegate.Callback endFunc)

    {

        iOnFinnished = endFunc;

        UpdateMPackges();

    }



    /// <summary>
    /// Shows a new copy of preUI under ui_layer. The confirm button starts the extra download, and
    /// the later button destroys the UI and calls aNo. The reward is passed to the UI only when
    /// downloadPackage is 0 or less.
    /// </summary>
    public void ChooseUpdate(EventDelegate.Callback endFunc, EventDelegate.Callback aNo, Transform ui_layer, bool aIsShowBackground = true, bool aIsGuide = false)

    {

        iOnFinnished = endFunc;

        iOnNo = aNo;

        GameObject down = GameObject.Instantiate(preUI) as GameObject;

        down.transform.parent = ui_layer;

        down.transform.localPosition = Vector3.zero;

        down.transform.localEulerAngles = Vector3.zero;

        down.transform.localScale = Vector3.one;

        iUIDownload = down.GetComponent<DownloadUI>();



        if ( BaseGameEngine.GetController().playerData.downloadPackage > 0 ) {
            iUIDownload.Init(aIsShowBackground, aIsGuide, null);
        } else {

            iUIDownload.Init(aIsShowBackground, aIsGuide, GameLoader.Instance().downloadReward);
        }



        iUIDownload.downloadSure.onClick.Add(new EventDelegate(UpdataPackges));

        iUIDownload.downloadLater.onClick.Add(new EventDelegate(CancelUpdatePackges));

        NGUITools.SetActive(down, true);

    }



    void CancelUpdatePackges() {

        GameObject.Destroy(iUIDownload.gameObject);

        if (iOnNo != null) {

            iOnNo();

            iOnNo = null;

        }

    }



    /// <summary>
    /// A running cached-only pass (state 1) is promoted to a full download. iType changes
    /// immediately, so the pass continues on the required group.
    /// </summary>
    void UpdateMPackges()

    {

        iType = RES_TYPE_MUST;

        if (iState < 2) // 如已经开始，则无需启动新一轮加载

            iState = 2;

    }



    /// <summary>
    /// The progress total excludes skipped versions. For example, 20 extra bundles with a start
    /// version of 5 gives 15.
    /// </summary>
    void UpdataPackges()

    {

        iType = RES_TYPE_EXTRA;

        iUIDownload.InitProgress(iBudleCount[RES_TYPE_EXTRA] - iStartVer[RES_TYPE_EXTRA]);
        if (iState < 2) // 如已经开始，则无需启动新一轮加载
            iState = 2;
        EventTracking.Event(EventTracking.GameEvent.Update);

    }



    /// <summary>
    /// Array.Resize keeps bundles that are already loaded while it grows the array to the combined
    /// count of both groups. State 1 then loads each group only up to its cached count.
    /// </summary>
    public void LoadPackges()

    {

        iType = RES_TYPE_EXTRA;



        if (iAssetBudle == null || iAssetBudle.Length < iBudleCount[RES_TYPE_MUST] + iBudleCount[RES_TYPE_EXTRA])

        {

            int ver = 0;

            for (int i = 0; i < RES_TYPE_MAX; i++)

            {

                ver += iBudleCount[i];

            }

            System.Array.Resize(ref iAssetBudle, ver);

        }

        if (iState < 1) // 如已经开始，则无需启动新一轮加载

            iState = 1;

    }



    void LoadVerPackge(string path, int ver)

    {

        string filename = path + string.Format("{0:D3}", ver);



        NetGameEngine ctrler = BaseGameEngine.GetController() as NetGameEngine;

        // The URL is the base address, then PLATPATH, then the prefix and three-digit version,
        // then ".unity3d".
        StartCoroutine( GetVerPackge(iResourceHttp + PLATPATH + filename + ".unity3d", ver) );

    }



    /// <summary>
    /// iOnWWW is set before the yield, so Update waits for this download. The loaded count advances
    /// even after an error, which leaves that bundle slot empty and moves the pass on to the next
    /// version.
    /// </summary>
    IEnumerator GetVerPackge(string url, int ver)

    {

        WWW www = WWW.LoadFromCacheOrDownload(url, 0);

        iOnWWW = true;

        if (iUIDownload != null)

        {

            iUIDownload.PackgeDownloaded(www, iLoadedBudle[iType] - iStartVer[iType]);

        }

        yield return www;



        // Use the AssetBundle

        if (www.error != null)

        {

            Debug.Log("http error is :" + www.error);

        }

        else

        {

            // Converts the version to an array index. For example, extra version 2 with 3 required
            // bundles maps to index 2 - 1 + 3 = 4.
            int astVer = ver - 1;

            if (iType > 0) astVer += iBudleCount[iType - 1];

            iAssetBudle[astVer] = www.assetBundle;

            // The stored cached count only ever rises, so re-downloading an older version leaves
            // it unchanged.
            if (iCachedCount[(int)iType] < ver)

            {

                iCachedCount[(int)iType] = (ushort)(ver);

                PlayerPrefs.SetInt(RES_SAVE[(int)iType], iCachedCount[(int)iType]);

                PlayerPrefs.Save();

            }

        }

        iOnWWW = false;

        iLoadedBudle[(int)iType] = (ushort)(ver);



    }



    /// <summary>
    /// Keys missing from the map load from Resources at path + key. A mapped key tries its bundle
    /// and then Resources. If both fail, the key's version is set to -1; later calls then compute a
    /// negative filever and return null without trying either source.
    /// </summary>
    public GameObject LoadPrefab(string key, string path)

    {

        if (string.IsNullOrEmpty(key))

            return null;

        GameObject ret = null;

        if (!iMapTexture.ContainsKey(key))

            ret = Resources.Load(path + key) as GameObject;

        else

        {

            int filever = iMapTexture[key].ver - 1;

            if (filever >= 0)

            {

                if (iAssetBudle != null && iAssetBudle.Length > filever && iAssetBudle[filever] != null)

                {

                    ret = iAssetBudle[filever].Load(key) as GameObject;

                }



                if (ret == null)

                    ret = Resources.Load(path + key) as GameObject;

            }



            if (ret == null) {

                // ResourceTexture is a struct, so the entry is copied out, changed, and written
                // back to the dictionary.
                ResourceTexture bb = iMapTexture[key];

                bb.ver = -1;

                iMapTexture[key] = bb;

            }

        }



        return ret;

    }



    /// <summary>
    /// The cache key is the text after the last '/', so "ui/icons/sword" becomes "sword". state
    /// ends at 0 when loading succeeded or was not attempted, at 1 when both the bundle and
    /// Resources failed, and at -1 when the entry has no bundle version. An unmapped key is cached
    /// even if Resources returns null.
    /// </summary>
    public Texture LoadResTexture(string key, ref int state)

    {

        state = 0;

        string filename = key.Substring(key.LastIndexOf('/') + 1);

        Texture ret = null;

        if (!iMapTexture.ContainsKey(filename))

        {

            ret = Resources.Load(key) as Texture2D;

            ResourceTexture text = new ResourceTexture();

            text.tex = ret;

            iMapTexture.Add(filename, text);

        }

        else

        {

            ret = iMapTexture[filename].tex as Texture;

            if (ret == null)

            {

                int filever = iMapTexture[filename].ver - 1;

                if (filever >= 0)

                {

                    if (iAssetBudle != null && iAssetBudle.Length > filever && iAssetBudle[filever] != null)

                    {

                        ret = iAssetBudle[filever].Load(filename) as Texture;

                        ResourceTexture bb = iMapTexture[filename];

                        bb.tex = ret;

                        iMapTexture[filename] = bb;

                    }



                    if (ret == null)

                    {

                        ret = Resources.Load(key) as Texture2D;

                        if (ret != null)

                        {

                            // The replacement entry has version 0, so the key's bundle version is
                            // discarded once Resources supplies the texture.
                            ResourceTexture bb = new ResourceTexture();

                            bb.tex = ret;

                            iMapTexture[filename] = bb;

                        }

                        else

                            state = 1;

                    }

                }

                else

                    state = -1;



                if (ret == null)

                {

                    ResourceTexture bb = iMapTexture[filename];

                    bb.ver = -1;

                    iMapTexture[filename] = bb;

                }

            }

            else

                ret = iMapTexture[filename].tex as Texture;

        }

        return ret;

    }

    /// <summary>
    /// Works like LoadResTexture, except that Resources is tried only when the bundle slot is
    /// missing, not when the bundle returns null. A failed key's version is also never set to -1.
    /// </summary>
    public AudioClip LoadAudio(string key, ref int state)

    {

        state = 0;

        AudioClip ret = null;

        string filename = key.Substring(key.LastIndexOf('/') + 1);

        if (!iMapTexture.ContainsKey(filename))

        {

            ret = Resources.Load(key) as AudioClip;

            ResourceTexture text = new ResourceTexture();

            text.tex = ret;

            iMapTexture.Add(filename, text);

        }

        else

        {

            ret = iMapTexture[filename].tex as AudioClip;

            if (ret == null)

            {

                int filever = iMapTexture[filename].ver - 1;

                if (filever >= 0)

                {

                    if (iAssetBudle != null && iAssetBudle.Length > filever && iAssetBudle[filever] != null)

                    {

                        ret = iAssetBudle[filever].Load(filename) as AudioClip;

                        ResourceTexture bb = iMapTexture[filename];

                        bb.tex = ret;

                        iMapTexture[filename] = bb;

                    }

                    else

                    {

                        ret = Resources.Load(key) as AudioClip;

                        if (ret != null)

                        {

                            ResourceTexture bb = new ResourceTexture();

                            bb.tex = ret;

                            iMapTexture[filename] = bb;

                        }

                        else

                            state = 1;

                    }

                }

                else

                    state = -1;

            }

            else

                ret = iMapTexture[filename].tex as AudioClip;

        }

        return ret;

    }

    public static bool IsNeedUpdate(string need_ver)
    {
        if (string.IsNullOrEmpty(need_ver))
            return false;
        string[] temp = need_ver.Split('.');
        string[] t = BASE_VER.Split('.');
        int max = temp.Length;
        if (t.Length > max)
            max = t.Length;
        for (int i = 0; i < max; i++)
        {
            if (CheckSpVer(temp, t, i) > 0) // temp比t数值大，则升级
            {
                return true;
            }
            else if (CheckSpVer(temp, t, i) < 0)
            {
                return false;
            }
        }

        return false;
    }

    // iState = 0 等待操作，iState = 1 准备暴力加载，iState = 2 准备升级加载

    public int IsResLoaded()
    {
        // Returns 1 when every extra bundle has been loaded, 0 when all are cached but not yet
        // loaded, and -1 otherwise. Before comparing, it raises the loaded count to the start
        // version, since those versions are skipped.
        int ret = -1;
        if (iLoadedBudle[RES_TYPE_EXTRA] < iStartVer[RES_TYPE_EXTRA])
            iLoadedBudle[RES_TYPE_EXTRA] = iStartVer[RES_TYPE_EXTRA];
        if (iLoadedBudle[RES_TYPE_EXTRA] >= iBudleCount[RES_TYPE_EXTRA])
            ret = 1;
        else if (iCachedCount[RES_TYPE_EXTRA] >= iBudleCount[RES_TYPE_EXTRA])
            ret = 0; // 0 表示不需要打开一开始的更新界面，下载完后需要逐一加载
        return ret;
    }

    

    /// <summary>
    /// Returns 1, -1 or 0 by comparing part index of both arrays as integers. A part that is absent
    /// or fails to parse counts as 0.
    /// </summary>
    static int CheckSpVer(string[] n_strs, string[] b_strs, int index)
    {
        int nn = 0;
        int nn1 = 0;
        if (index < n_strs.Length)
            int.TryParse(n_strs[index], out nn);
        if (index < b_strs.Length)
            int.TryParse(b_strs[index], out nn1);

        if (nn > nn1)
            return 1;
        else if (nn < nn1)
            return -1;
        return 0;
    }

    /// <summary>
    /// Takes at most one step per frame. Each step either skips one version by counting it as
    /// loaded, or starts one download. State 1 stops at the cached count and state 2 at the full
    /// bundle count, after which the state returns to 0.
    /// </summary>
    void Update()

    {

        if (!iOnWWW && iState > 0)

        {

            if (iState == 1)

            {

                if (iLoadedBudle[iType] < iCachedCount[iType])

                {

                    if (SKIP_VER[iType] > iLoadedBudle[iType])

                        iLoadedBudle[iType] += 1;

                    else if (iStartVer[iType] > iLoadedBudle[iType])

                        iLoadedBudle[iType] += 1; // 跳过（有资源）

                    else

                        LoadVerPackge(RES_PATH[iType], iLoadedBudle[iType] + 1);

                }

                else

                    iState = 0;

            }

            else if (iState == 2)

            {

                if (iLoadedBudle[iType] < iBudleCount[iType])

                {

                    if (SKIP_VER[iType] > iBudleCount[iType])

                        iLoadedBudle[iType] += 1;

                    else if (iStartVer[iType] > iLoadedBudle[iType])

                        iLoadedBudle[iType] += 1; // 跳过（有资源）

                    else

                        LoadVerPackge(RES_PATH[iType], iLoadedBudle[iType] + 1);

                } 
                else

                {

                    iState = 0;

                    // The extra group reaches state 2 only through UpdataPackges, which is wired
                    // to a button on iUIDownload, so the UI exists here.
                    if (iType == RES_TYPE_EXTRA)

                    {

                        NGUITools.SetActive(iUIDownload.gameObject, false);

                        GameObject.Destroy(iUIDownload.gameObject);
						if (BaseGameEngine.GetController().playerData.downloadPackage <= 0)
                        {
                            BaseGameEngine.GetController().OnDownloadPackageFinished();
                        }
                    }

                    if (iOnFinnished != null)

                        iOnFinnished();

                }

            }

        }

    }



    /// <summary>
    /// A value type, so callers must copy an entry out, change it, and store it back for the change
    /// to persist.
    /// </summary>
    struct ResourceTexture

    {

        public int ver;

        public Object tex;

    }

}
