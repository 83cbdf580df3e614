/*
 * Handles every server call for a Unity client. Each public method starts a coroutine that posts a
 * WWWForm to DOMAIN plus a PHP script name, with each field passed through
 * SecureManager.TotalEncrypt, and waits on the WWW request. When the JSON reply's "type" is
 * "Success", fields are decoded with the SecureManager.TotalDecrypt* helpers and written into the
 * User, StageManager, SkinManager and AchievementManager singletons cached in Awake.
 * ConnectUserCoroutine is the login path: it retries over DOMAIN, IP1 and IP2, then runs the
 * inventory, max-stage, stage-clear and achievement loaders in that order before StageInit.
 * Several loaders merge server values with ObscuredPrefs copies, or fall back to those copies when
 * the request fails. Map thumbnails are uploaded as JPG files and downloaded into three texture
 * holders that are read through getter methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Every coroutine here runs on this component through StartCoroutine, so destroying it or
/// deactivating its GameObject stops any request still in flight. Many coroutines are started by
/// their method name as a string, so renaming one of those methods also means changing every string
/// that names it.
/// </summary>
public class ServerInterface_Secure : Singleton<ServerInterface_Secure> {

    /// <summary>
    /// These four references are filled once in Awake and read by nearly every coroutine below.
    /// Calling a public method before Awake has run would find them null.
    /// </summary>
    private AppInfomation _appInfo;
    private User _user;
    private StageManager _stageManager;
    private AchievementManager _achievementManager;

    /// <summary>
    /// Counts failed login attempts in ConnectUserCoroutine. It is 0 before any failure, 1 after
    /// the first (DOMAIN switched to IP1) and 2 after the second (switched to IP2). When it is
    /// already 2, the next failure takes the offline path. It also makes sure the loading indicator
    /// is raised on the first attempt only.
    /// </summary>
    private ObscuredInt connectRetry = 0;

    /// <summary>
    /// Each URL is built by plain concatenation, for example DOMAIN + "StageInit.php", so any
    /// separator the server path needs has to be part of DOMAIN itself.
    /// </summary>
    private ObscuredString DOMAIN = SecureManager.ServerAddress;                     // Server Domain을 나타내는 variable
    /// <summary>
    /// IP1 and IP2 are the bases ConnectUserCoroutine switches DOMAIN to after its first and second
    /// failure. As initialized they hold SecureManager.ServerAddress, the same as DOMAIN, and
    /// SetDomain does not change them.
    /// </summary>
    private ObscuredString IP1 = SecureManager.ServerAddress;
    private ObscuredString IP2 = SecureManager.ServerAddress;
    /// <summary>
    /// Relative path appended to DOMAIN for the multipart POST in UploadingJPG.
    /// </summary>
    private ObscuredString uploadfileDomain = "thumbna1li/imgProcess.php";              // 업로드 할떄 쓸 Domain 나타내는 variable
    /// <summary>
    /// Relative path appended to DOMAIN for thumbnail downloads; the file name, uid.jpg or
    /// uid_N.jpg, is added after it.
    /// </summary>
    private ObscuredString downLoadfileDomain = "thumbna1li/uploads/";                  // 다운로드 할떄 쓸 Domain 나타내는 variable

    /// <summary>
    /// Indexed by the player's own map slot, 0 to 2. An entry is null until DownloadingJPG succeeds
    /// for that slot, and is set back to null if a download fails.
    /// </summary>
    private Texture2D[] _myMapThumbnails = new Texture2D[3];                            // 나의 맵 저장시 만들어진 썸네일을 담아두는 variable (DownloadingJPG를 사용해서 이미지를 다운로드 받으면 저장됨)
    /// <summary>
    /// Indexed by random-map card number, 0 to 2, and filled by DownloadingRandomJPG with the same
    /// null-on-failure rule.
    /// </summary>
    private Texture2D[] _myRandomMapThumbnails = new Texture2D[3];
    /// <summary>
    /// Single holder filled by DownloadingFriendJPG; it is null after a failed download.
    /// </summary>
    private Texture2D _myFriendMapThumbnails;

    

    /// <summary>
    /// Changes the base for requests built after this call. A coroutine that has already built its
    /// URL keeps the old one. A later login failure in ConnectUserCoroutine can overwrite the value
    /// again with IP1 or IP2.
    /// </summary>
    public void SetDomain(ObscuredString domain) { DOMAIN = domain; }

    private void Awake()
    {
        // Singletons are looked up once here rather than per request. AchievementManager is
        // reached through its own Instance property, not Singleton<T>.
        _appInfo = Singleton<AppInfomation>.Instance;
        _user = Singleton<User>.Instance;
        _stageManager = Singleton<StageManager>.Instance;
        _achievementManager = AchievementManager.Instance;
    }

    #region UTF-8 Encoding
    /// <summary>
    /// Returns the Base64 text of the string's UTF-8 bytes, not raw UTF-8. For example, "AB"
    /// becomes bytes 0x41 0x42 and then "QUI=". Nicknames and mail contents go through this before
    /// TotalEncrypt, so the server stores Base64 text.
    /// </summary>
    public string EncodingUTF8(string str)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
        return System.Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Inverse of EncodingUTF8: Base64 back to bytes, then UTF-8 text. Convert.FromBase64String
    /// throws FormatException on input that is not valid Base64, which would end the calling
    /// coroutine.
    /// </summary>
    public string DecodingUTF8(string str) {
        byte[] bytes = System.Convert.FromBase64String(str);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
    #endregion

    /// <summary>
    /// Posts only the user ID. It runs only from ConnectUserCoroutine, and only when the stored
    /// previous version is below 2 and the running version is 2 or more.
    /// </summary>
    private IEnumerator StageRewardInit()
    {
        // The same pattern follows in every request below: build the URL from DOMAIN, add
        // encrypted fields, yield the WWW, print on error, otherwise parse the reply and check
        // "type".
        ObscuredString url = DOMAIN + "StageInit.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        // The user ID is the key field for nearly every request in this class; it is encrypted the
        // same way each time.
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            // A successful reply changes nothing on the client here. Success and failure leave
            // local state the same.
            if ("Success" == JData["type"].ToString()) {

            }
        }
    }

    public void GetServerDate()
    {
        // Started by name, so it can be found and stopped through its string name as well.
        StartCoroutine("GetServerDateCoroutine");
    }

    IEnumerator GetServerDateCoroutine()
    {
        // A plain GET with no form. This is the only data request in the class that sends no user
        // ID.
        ObscuredString url = DOMAIN + "GetServerDate_Secure.php";

        WWW www = new WWW(url);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null)
        {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // The decrypted value is read as eight digits in year-month-day order: characters
                // 0 to 3 are the year, 4 and 5 the month, and 6 and 7 the day. A shorter string
                // makes Substring throw.
                String connectDate = SecureManager.TotalDecrypt(JData["connectdate"].ToString());

                DateTime date = new DateTime(Convert.ToInt32(connectDate.Substring(0,4)),
                    Convert.ToInt32(connectDate.Substring(4,2)), Convert.ToInt32(connectDate.Substring(6,2)));
                // Manager.connectDate is only replaced on success. After a network error it keeps
                // whatever value it had, which AddMailCoroutine then builds on.
                Singleton<Manager>.Instance.connectDate = date;
            }
        }
    }

    #region ConnectUser to DB
    public void ConnectUser()
    {
        // Public entry for login. Each call starts a new chain, and the chain shares connectRetry
        // and DOMAIN with any chain already running.
        StartCoroutine("ConnectUserCoroutine");
    }

    IEnumerator ConnectUserCoroutine()
    {
        // Retries start a fresh copy of this coroutine, so the indicator is raised only when
        // connectRetry is 0. The single decrement on either final path balances that one
        // increment.
        if (connectRetry == 0)
        {
            Singleton<Cloud>.Instance.isIndicator++;
        }
        // Polls every half second with no timeout, so the coroutine waits as long as the device
        // reports no network.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(.5f);
        }
        ObscuredString url = DOMAIN + "ConnectUser_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // The device identifier is sent alongside the user ID. Further down, the two are compared
        // to decide whether the ID label says guest.
        form.AddField("did", SecureManager.TotalEncrypt(SystemInfo.deviceUniqueIdentifier));
        // Enum and numeric values are cast to int before encryption, so the server receives their
        // numeric values, not their names.
        form.AddField("paid", SecureManager.TotalEncrypt((int)_user.GetUserPaid()));
        form.AddField("country", SecureManager.TotalEncrypt((int)_appInfo.countryCode));
        form.AddField("os", SecureManager.TotalEncrypt((int)_appInfo.os));
        // Version is sent as its string form. The reply's "prevversion" is later read back as a
        // float.
        form.AddField("version", SecureManager.TotalEncrypt(_appInfo.version.ToString()));
        
        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            // Retry chain: the first failure switches DOMAIN to IP1 and restarts, the second
            // switches to IP2 and restarts. Any later failure falls through to the offline branch.
            // Each restart is a new coroutine, and this copy simply ends after starting it.
            if(connectRetry == 0)
            {
                connectRetry = 1;
                DOMAIN = IP1;
                StartCoroutine("ConnectUserCoroutine");
            }
            else if (connectRetry == 1)
            {
                connectRetry = 2;
                DOMAIN = IP2;
                StartCoroutine("ConnectUserCoroutine");
            }
            else
            {
                // The offline branch sets DOMAIN back to IP1 and still runs the full load
                // sequence. Each loader below reacts to its own request failure by using
                // ObscuredPrefs data or default values.
                DOMAIN = IP1;
                if (Singleton<IntroManager>.Instance != null)
                {
                    // A user ID equal to the device identifier is shown with the guest label; any
                    // other ID gets the plain ID label.
                    if(_user.GetUserID() == SystemInfo.deviceUniqueIdentifier)
                    {
                        Singleton<IntroManager>.Instance.idText.text = "GUSET ID : " + (string)_user.GetUserID();
                    }
                    else
                    {
                        Singleton<IntroManager>.Instance.idText.text = "ID : " + (string)_user.GetUserID();
                    }
                }
                // The four loaders are awaited one after another in this order. StageInit runs
                // only after all four have finished, and login is marked true after that.
                yield return StartCoroutine("GetInventoryInfoCoroutine");
                yield return StartCoroutine("GetMaxStageCoroutine");
                yield return StartCoroutine("GetStageInfoCoroutine");
                yield return StartCoroutine("GetAchievementCoroutine");
                _stageManager.StageInit();
                // Lowers the indicator raised on the first attempt, so one full login raises and
                // lowers it exactly once however many retries ran.
                Singleton<Cloud>.Instance.isIndicator -= 1;
                _user.login = true;
                if (Singleton<IntroManager>.Instance != null)
                {
                    Singleton<IntroManager>.Instance.InitSection(true);
                    Singleton<IntroManager>.Instance.authenticatedCheck();
                }
                // Ends the coroutine here. The success branch below repeats the same tail of
                // loaders and UI calls.
                yield break;
            }
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // Read as a float so it can be compared with the app version further down.
                ObscuredFloat prevVersion = SecureManager.TotalDecryptToFloat(JData["prevversion"].ToString());
                String connectDate = SecureManager.TotalDecrypt(JData["connectdate"].ToString());
                // Nicknames are decrypted, then Base64-decoded by DecodingUTF8, mirroring how
                // EncodingUTF8 prepares them for upload.
                ObscuredString nickname = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname"].ToString()));
                ObscuredInt usedblock = SecureManager.TotalDecryptToInt(JData["usedblock"].ToString());
                ObscuredInt usedtrigger = SecureManager.TotalDecryptToInt(JData["usedtrigger"].ToString());
                ObscuredInt visitor = SecureManager.TotalDecryptToInt(JData["visitor"].ToString());
                ObscuredInt clear = SecureManager.TotalDecryptToInt(JData["clear"].ToString());

                // The server returns three map slots as flat fields; the suffix is empty for slot
                // 0 and is 1 or 2 for the others.
                ObscuredString nickname1 = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname1"].ToString()));
                ObscuredInt usedblock1 = SecureManager.TotalDecryptToInt(JData["usedblock1"].ToString());
                ObscuredInt usedtrigger1 = SecureManager.TotalDecryptToInt(JData["usedtrigger1"].ToString());
                ObscuredInt visitor1 = SecureManager.TotalDecryptToInt(JData["visitor1"].ToString());
                ObscuredInt clear1 = SecureManager.TotalDecryptToInt(JData["clear1"].ToString());

                ObscuredString nickname2 = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname2"].ToString()));
                ObscuredInt usedblock2 = SecureManager.TotalDecryptToInt(JData["usedblock2"].ToString());
                ObscuredInt usedtrigger2 = SecureManager.TotalDecryptToInt(JData["usedtrigger2"].ToString());
                ObscuredInt visitor2 = SecureManager.TotalDecryptToInt(JData["visitor2"].ToString());
                ObscuredInt clear2 = SecureManager.TotalDecryptToInt(JData["clear2"].ToString());

                // Uses the buy count User already holds at this point. GetInventoryInfoCoroutine,
                // which refreshes it from the server, only runs later in this coroutine.
                if (_user.GetUserBuyNumber() > 0)
                {
                    _achievementManager.ChargedMember();
                }
                // Slot 0
                _user.SetUserMapSlot(1);
                // A name of "0", null or empty leaves the map name User already holds in place.
                // The counters below are written in every case.
                if (nickname != "0" && nickname != null && nickname != string.Empty)
                {
                    _user.SetMapname(0, nickname);
                }
                _user.SetUsedBlock(0,usedblock);
                _user.SetUsedTrigger(0, usedtrigger);
                _user.SetVisitor(0, visitor);
                _user.SetClear(0, clear);
                // Vote counts for each slot are fetched and awaited in turn. The literal int
                // argument matches the int parameter of CallVoteInfoCoroutine, which is started by
                // name.
                yield return StartCoroutine("CallVoteInfoCoroutine", 0);
                // A nickname of "Empty" marks the slot as unused. Each slot is checked on its own,
                // so an "Empty" slot 1 with a used slot 2 still sets the count to 3 at slot 2.
                if (nickname1 != "Empty")
                {
                    _user.SetUserMapSlot(2);
                    print("Slot1");
                    if (nickname1 != "0" && nickname1 != null && nickname1 != string.Empty)
                    {
                        _user.SetMapname(1, nickname1);
                    }
                    _user.SetUsedBlock(1, usedblock1);
                    _user.SetUsedTrigger(1, usedtrigger1);
                    _user.SetVisitor(1, visitor1);
                    _user.SetClear(1, clear1);
                    yield return StartCoroutine("CallVoteInfoCoroutine", 1);
                }
                if (nickname2 != "Empty")
                {
                    // Setting the count to 3 here overrides the 2 set for slot 1, since both calls
                    // set an absolute value.
                    _user.SetUserMapSlot(3);
                    print("Slot2");
                    if (nickname2 != "0" && nickname2 != null && nickname2 != string.Empty)
                    {
                        _user.SetMapname(2, nickname2);
                    }
                    _user.SetUsedBlock(2, usedblock2);
                    _user.SetUsedTrigger(2, usedtrigger2);
                    _user.SetVisitor(2, visitor2);
                    _user.SetClear(2, clear2);
                    yield return StartCoroutine("CallVoteInfoCoroutine", 2);
                }

                // For example, a stored previous version of 1.5 with a running version of 2
                // triggers StageRewardInit once, and a stored 2 does not. The call is awaited
                // before the date is parsed.
                if (prevVersion < 2 && Singleton<AppInfomation>.Instance.version >= 2)
                {
                    yield return StartCoroutine("StageRewardInit");
                }

                // Same eight-digit parsing as in GetServerDateCoroutine.
                DateTime date = new DateTime(Convert.ToInt32(connectDate.Substring(0, 4)),
                    Convert.ToInt32(connectDate.Substring(4, 2)), Convert.ToInt32(connectDate.Substring(6, 2)));
                Singleton<Manager>.Instance.connectDate = date;;
            }

            // This tail matches the offline branch above, so a change to one usually belongs in
            // both.
            if (Singleton<IntroManager>.Instance != null)
            {
                if(_user.GetUserID() == SystemInfo.deviceUniqueIdentifier)
                {
                    Singleton<IntroManager>.Instance.idText.text = "GUSET ID : " + (string)_user.GetUserID();
                }
                else
                {
                    Singleton<IntroManager>.Instance.idText.text = "ID : " + (string)_user.GetUserID();
                }
            }
            // Awaited in order; StageInit and the login flag come only after the achievement
            // loader finishes.
            yield return StartCoroutine("GetInventoryInfoCoroutine");
            yield return StartCoroutine("GetMaxStageCoroutine");
            yield return StartCoroutine("GetStageInfoCoroutine");
            yield return StartCoroutine("GetAchievementCoroutine");
            _stageManager.StageInit();
            Singleton<Cloud>.Instance.isIndicator -= 1;
            _user.login = true;
            if (Singleton<IntroManager>.Instance != null)
            {
                Singleton<IntroManager>.Instance.InitSection(true);
                // Runs only when an IntroManager exists; login state is set either way.
                Singleton<IntroManager>.Instance.authenticatedCheck();
            }
        }
    }
    #endregion

    #region CrystalAndMongdangSkin
    public void GetInventoryInfo()
    {
        // Public entry for reloading crystals, tier and skins outside of login.
        StartCoroutine("GetInventoryInfoCoroutine");
    }

    /// <summary>
    /// Loads buy count, crystal count, map tier and both skin maps. On success it writes the skin
    /// maps back to the server and calls SkinInit.
    /// </summary>
    IEnumerator GetInventoryInfoCoroutine()
    {
        ObscuredString url = DOMAIN + "GetInventoryInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            // When the request fails, local values are reset instead of kept: buy count, crystals
            // and tier become 0, and every skin is set to 0 except Default, which is set to 1.
            _user.SetUserBuyNumber(0);
            _user.SetUserCrystal(0);
            _user.SetMapTier(0);

            // Walks every enum value from Default up to but not including COUNT, so a new skin
            // added before COUNT is covered automatically.
            for (MongdangSkin skin = MongdangSkin.Default; skin < MongdangSkin.COUNT; skin++)
            {
                Singleton<SkinManager>.Instance.SetMongdangSkin(skin, 0);
            }
            Singleton<SkinManager>.Instance.SetMongdangSkin(MongdangSkin.Default, 1);

            for (DuckchunSkin skin = DuckchunSkin.Default; skin < DuckchunSkin.COUNT; skin++)
            {
                Singleton<SkinManager>.Instance.SetDuckchunSkin(skin, 0);
            }
            Singleton<SkinManager>.Instance.SetDuckchunSkin(DuckchunSkin.Default, 1);
            // SkinManager is told to rebuild through SendMessage by method name; no null check is
            // made on this path.
            Singleton<SkinManager>.Instance.SendMessage("SkinInit");
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // The three values are written to User before Tier runs, so that achievement sees
                // the new tier.
                ObscuredInt buynumber = SecureManager.TotalDecryptToInt(JData["buynumber"].ToString());
                ObscuredInt crystal = SecureManager.TotalDecryptToInt(JData["crystal"].ToString());
                ObscuredInt mapTier = SecureManager.TotalDecryptToInt(JData["mapTier"].ToString());

                _user.SetUserBuyNumber(buynumber);
                _user.SetUserCrystal(crystal);
                _user.SetMapTier(mapTier);
                _achievementManager.Tier();

                // The decrypted skin value is a JSON object keyed by enum names, the same shape
                // SetSkinInfoCoroutine writes.
                ObscuredString mongdangSkin = SecureManager.TotalDecrypt(JData["MongdangSkin"].ToString());
                print(mongdangSkin);
                // "NULL", null and empty all take the default branch, which leaves only Default at
                // 1.
                if (mongdangSkin != "NULL" && !String.IsNullOrEmpty(mongdangSkin) && mongdangSkin.ToString().Length > 0)
                {
                    JsonData skinJson;
                    String skinName;
                    
                    skinJson = JsonMapper.ToObject(mongdangSkin);

                    // Each enum name is looked up in the object, and a missing key gives 0. For
                    // example, an object holding only "Default":1 leaves Default at 1 and every
                    // other skin at 0. Default is not forced to 1 on this branch.
                    for (MongdangSkin skin = MongdangSkin.Default; skin < MongdangSkin.COUNT; skin++)
                    {
                        skinName = skin.ToString();
                        if (skinJson.Keys.Contains(skinName))
                        {
                            // The value is parsed from its text, so a non-numeric entry throws and
                            // ends the coroutine before the remaining skins are set.
                            ObscuredInt value = Convert.ToInt32(skinJson[skinName].ToString());
                            Singleton<SkinManager>.Instance.SetMongdangSkin(skin, value);
                        }
                        else
                        {
                            Singleton<SkinManager>.Instance.SetMongdangSkin(skin, 0);
                        }
                    }
                }
                else
                {
                    // Same reset as the network-error path: every skin 0, then Default 1.
                    for (MongdangSkin skin = MongdangSkin.Default; skin < MongdangSkin.COUNT; skin++)
                    {
                        Singleton<SkinManager>.Instance.SetMongdangSkin(skin, 0);
                    }
                    Singleton<SkinManager>.Instance.SetMongdangSkin(MongdangSkin.Default, 1);
                }

                // Duckchun skins follow exactly the same rules as Mongdang skins above.
                ObscuredString duckchunSkin = SecureManager.TotalDecrypt(JData["DuckchunSkin"].ToString());
                if (duckchunSkin != "NULL" && !String.IsNullOrEmpty(duckchunSkin) && duckchunSkin.ToString().Length > 0)
                {
                    JsonData skinJson;
                    String skinName;

                    skinJson = JsonMapper.ToObject(duckchunSkin);

                    for (DuckchunSkin skin = DuckchunSkin.Default; skin < DuckchunSkin.COUNT; skin++)
                    {
                        skinName = skin.ToString();
                        if (skinJson.Keys.Contains(skinName))
                        {
                            ObscuredInt value = Convert.ToInt32(skinJson[skinName].ToString());
                            Singleton<SkinManager>.Instance.SetDuckchunSkin(skin, value);
                        }
                        else
                        {
                            Singleton<SkinManager>.Instance.SetDuckchunSkin(skin, 0);
                        }
                    }
                }
                else
                {
                    for (DuckchunSkin skin = DuckchunSkin.Default; skin < DuckchunSkin.COUNT; skin++)
                    {
                        Singleton<SkinManager>.Instance.SetDuckchunSkin(skin, 0);
                    }
                    Singleton<SkinManager>.Instance.SetDuckchunSkin(DuckchunSkin.Default, 1);
                }

                // Writes both full maps back without waiting, so the server gets an entry for
                // every enum value, including ones the stored object lacked. SkinInit runs
                // straight away, not after the upload.
                StartCoroutine("SetSkinInfoCoroutine");
                if (Singleton<SkinManager>.Instance != null)
                {
                    Singleton<SkinManager>.Instance.SendMessage("SkinInit");
                }
            }
        }
    }

    public void ChangeCrystal(ObscuredInt crystal, ObscuredInt buynumber)
    {
        // The ObscuredInt arguments go straight into the iterator, since this coroutine is started
        // from the IEnumerator rather than by name.
        StartCoroutine(ChangeCrystalCoroutine(crystal, buynumber));
    }

    /// <summary>
    /// The crystal value sent is a change, not a total. Callers pass a negative slot price to spend
    /// and positive mail amounts to receive, with buynumber 0 in both cases. For example, a price
    /// of 100 is sent as -100.
    /// </summary>
    IEnumerator ChangeCrystalCoroutine(ObscuredInt crystal, ObscuredInt buynumber)
    {
        ObscuredString url = DOMAIN + "ChangeCrystal_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("crystal", SecureManager.TotalEncrypt((int)crystal));
        form.AddField("buynumber", SecureManager.TotalEncrypt((int)buynumber));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null)
        {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // The totals returned by the server overwrite User's values; the client never adds
                // the change itself.
                ObscuredInt changedbuynumber = SecureManager.TotalDecryptToInt(JData["buynumber"].ToString());
                ObscuredInt changedcrystal = SecureManager.TotalDecryptToInt(JData["crystal"].ToString());
                ObscuredInt mapTier = SecureManager.TotalDecryptToInt(JData["mapTier"].ToString());

                _user.SetUserBuyNumber(changedbuynumber);
                _user.SetUserCrystal(changedcrystal);
                _user.SetMapTier(mapTier);

                if (Singleton<IntroManager>.Instance != null)
                {
                    // The UI is given the change that was sent, for example -100, and then redraws
                    // the crystal display from User.
                    Singleton<IntroManager>.Instance.CrystalPlus(crystal);
                    Singleton<IntroManager>.Instance.CrystalShow();
                }
            }
        }
    }

    public void SetSkinInfo()
    {
        // Public entry for pushing the current skin state to the server.
        StartCoroutine("SetSkinInfoCoroutine");
    }

    IEnumerator SetSkinInfoCoroutine()
    {
        // 몽당연필 스킨 처리
        JsonWriter writer = new JsonWriter();
        // The result looks like {"Default":1,...}, with one property per enum name in enum order,
        // which GetInventoryInfoCoroutine reads back by name.
        writer.WriteObjectStart();
        for (MongdangSkin skin = MongdangSkin.Default; skin < MongdangSkin.COUNT; skin++)
        {
            writer.WritePropertyName(skin.ToString());
            // A skin SkinManager has no key for is written as 0, so every enum name is always
            // present in the object.
            if (Singleton<SkinManager>.Instance.HasKeyMongdangSkin(skin))
            {
                writer.Write((int)Singleton<SkinManager>.Instance.GetMongdangSkin(skin));
            }

            else
            {
                writer.Write(0);
            }
        }
        writer.WriteObjectEnd();
        ObscuredString mongdangSkin = writer.ToString();

        // 덕춘 스킨 처리
        writer = new JsonWriter();
        writer.WriteObjectStart();
        for (DuckchunSkin skin = DuckchunSkin.Default; skin < DuckchunSkin.COUNT; skin++)
        {
            writer.WritePropertyName(skin.ToString());
            if (Singleton<SkinManager>.Instance.HasKeyDuckchunSkin(skin))
            {
                writer.Write((int)Singleton<SkinManager>.Instance.GetDuckchunSkin(skin));
            }
            else
            {
                writer.Write(0);
            }
        }
        writer.WriteObjectEnd();
        ObscuredString duckchunSkin = writer.ToString();

        ObscuredString url = DOMAIN + "SetSkinInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // Both JSON strings are encrypted as whole strings; they are not Base64-encoded first the
        // way nicknames are.
        form.AddField("MongdangSkin", SecureManager.TotalEncrypt(mongdangSkin));
        form.AddField("DuckchunSkin", SecureManager.TotalEncrypt(duckchunSkin));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }
    #endregion


    #region Stage
    public void SetStageInfo()
    {
        // Public entry for uploading stage progress.
        StartCoroutine("SetStageInfoCoroutine");
    }

    IEnumerator SetStageInfoCoroutine()
    {
        // MaxStage
        String maxstage = _stageManager.GetUserMaxStage(Section.Grass) + "," + _stageManager.GetUserMaxStage(Section.Desert)
            + "," + _stageManager.GetUserMaxStage(Section.Jungle) + "," + _stageManager.GetUserMaxStage(Section.Lava)
            + "," + _stageManager.GetUserMaxStage(Section.Ice) + "," + _stageManager.GetUserMaxStage(Section.Chaos);

        ObscuredString url = DOMAIN + "SetStageInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("maxstage", SecureManager.TotalEncrypt(maxstage));
        // Each section's clear string is sent as StageManager currently holds it.
        // GetStageInfoCoroutine splits these on ';'.
        form.AddField("stageclearGrass", SecureManager.TotalEncrypt(_stageManager.GetUserStageClear(Section.Grass)));
        form.AddField("stageclearDesert", SecureManager.TotalEncrypt(_stageManager.GetUserStageClear(Section.Desert)));
        form.AddField("stageclearJungle", SecureManager.TotalEncrypt(_stageManager.GetUserStageClear(Section.Jungle)));
        form.AddField("stageclearLava", SecureManager.TotalEncrypt(_stageManager.GetUserStageClear(Section.Lava)));
        form.AddField("stageclearIce", SecureManager.TotalEncrypt(_stageManager.GetUserStageClear(Section.Ice)));
        form.AddField("stageclearChaos", SecureManager.TotalEncrypt(_stageManager.GetUserStageClear(Section.Chaos)));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }

    public void GetMaxStage()
    {
        // Public entry for reloading each section's highest stage.
        StartCoroutine("GetMaxStageCoroutine");
    }

    IEnumerator GetMaxStageCoroutine()
    {
        ObscuredString url = DOMAIN + "GetMaxStage_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            // On network failure each section uses its ObscuredPrefs value. With no stored key,
            // Grass starts at 1 and the other sections at 0.
            for (Section section = Section.Grass; section < Section.COUNT; section++)
            {
                if (ObscuredPrefs.HasKey("MaxStage" + section.ToString()))
                {
                    _stageManager.SetUserMaxStage(section, ObscuredPrefs.GetInt("MaxStage" + section.ToString()));
                }
                else
                {
                    if(section == Section.Grass)
                        _stageManager.SetUserMaxStage(section, 1);
                    else
                        _stageManager.SetUserMaxStage(section, 0);
                }
            }
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            String[] max = null;
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // Emptiness is checked on the still-encrypted text before decrypting and
                // splitting.
                ObscuredString maxstage = JData["maxstage"].ToString();

                if (!String.IsNullOrEmpty(maxstage) && maxstage.Length > 0)
                {
                    max = SecureManager.TotalDecrypt(maxstage).Split(',');
                    for (Section section = Section.Grass; section < Section.COUNT; section++)
                    {
                        try
                        {
                            // The larger of the server and local values wins. For example, server
                            // 5 and local 7 give 7, and server 9 and local 7 give 9. The local
                            // value is not updated here.
                            ObscuredInt serverMax = Convert.ToInt32(max[(int)section]);
                            ObscuredInt localMax = ObscuredPrefs.GetInt("MaxStage" + section.ToString());

                            if(serverMax < localMax)
                            {
                                _stageManager.SetUserMaxStage(section, localMax);
                            }
                            else
                            {
                                _stageManager.SetUserMaxStage(section, serverMax);
                            }
                        }
                        catch
                        {
                            ObscuredInt serverMax = 0;
                            ObscuredInt localMax = ObscuredPrefs.GetInt("MaxStage" + section.ToString());

                            if (serverMax < localMax)
                            {
                                _stageManager.SetUserMaxStage(section, localMax);
                            }
                            else
                            {
                                _stageManager.SetUserMaxStage(section, serverMax);
                            }
                        }
                    }
                }
                else
                {
                    // An empty server value gets the same treatment as a network failure.
                    for (Section section = Section.Grass; section < Section.COUNT; section++)
                    {
                        if (ObscuredPrefs.HasKey("MaxStage" + section.ToString()))
                        {
                            _stageManager.SetUserMaxStage(section, ObscuredPrefs.GetInt("MaxStage" + section.ToString()));
                        }
                        else
                        {
                            if (section == Section.Grass)
                                _stageManager.SetUserMaxStage(section, 1);
                            else
                                _stageManager.SetUserMaxStage(section, 0);
                        }
                    }
                }
            }
        }

        // Runs after every path, including network failure. Duckchun is shown once the Lava
        // section's highest stage is 1 or more.
        if (Singleton<IntroManager>.Instance != null)
        {
            if (_stageManager.GetUserMaxStage(Section.Lava) >= 1)
            {
                Singleton<IntroManager>.Instance.duckchun.SetActive(true);
            }
            else
            {
                Singleton<IntroManager>.Instance.duckchun.SetActive(false);
            }
        }
    }

    public void GetStageInfo()
    {
        // Public entry for reloading per-stage clear states.
        StartCoroutine("GetStageInfoCoroutine");
    }

    IEnumerator GetStageInfoCoroutine()
    {
        // Per-section upper bounds, in Section order, on the length of the locally stored clear
        // string. A stored string longer than its bound is handled as if no local data existed.
        int[] length = { 47, 47, 47, 47, 35, 29 };

        ObscuredString url = DOMAIN + "GetStageInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            for (Section section = Section.Grass; section < Section.COUNT; section++)
            {
                // Offline, a usable local string has every "2" rewritten to "1", and the result is
                // saved back to prefs. For example, "2;1;0" becomes "1;1;0".
                if (ObscuredPrefs.HasKey("StageClear" + section.ToString()) && ObscuredPrefs.GetString("StageClear" + section.ToString()).Length <= length[(int)section])
                {
                    StringBuilder sb = new StringBuilder();
                    String[] stageClearInfo = ObscuredPrefs.GetString("StageClear" + section.ToString()).Split(';');
                    for (int i = 0; i < stageClearInfo.Length; i++)
                    {
                        if (stageClearInfo[i] == "2")
                        {
                            stageClearInfo[i] = "1";
                        }
                        sb.Append(stageClearInfo[i]);
                        sb.Append(";");
                    }
                    // Drops the trailing ';'. Split always returns at least one element, so there
                    // is always one separator to remove.
                    sb = sb.Remove(sb.Length - 1, 1);
                    ObscuredPrefs.SetString("StageClear" + section.ToString(), sb.ToString());
                    _stageManager.SetUserStageClear(section, sb.ToString());
                }
                else
                {
                    // With no usable local data, the section's clear state is set to null.
                    _stageManager.SetUserStageClear(section, null);
                }
            }
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                for (Section section = Section.Grass; section < Section.COUNT; section++)
                {
                    // Keys are "stageclear" followed by the section's enum name, matching the
                    // field names SetStageInfoCoroutine posts.
                    String stageclear = SecureManager.TotalDecrypt(JData["stageclear" + section.ToString()].ToString());

                    if (!String.IsNullOrEmpty(stageclear) && stageclear.Length > 0)
                    {
                        // When both sides have data, they are merged entry by entry and the result
                        // is saved to prefs. The loop walks the server entries and indexes the
                        // local array at the same position, so the two lists are expected to line
                        // up.
                        if (ObscuredPrefs.HasKey("StageClear" + section.ToString()) && ObscuredPrefs.GetString("StageClear" + section.ToString()).Length <= length[(int)section])
                        {
                            ObscuredString serverStageClear = stageclear;
                            ObscuredString localStageClear = ObscuredPrefs.GetString("StageClear" + section.ToString());
                            StringBuilder sb = new StringBuilder();
                            String[] stageClearInfoServer = serverStageClear.ToString().Split(';');
                            String[] stageClearInfoLocal = localStageClear.ToString().Split(';');
                            for (int i = 0; i < stageClearInfoServer.Length; i++)
                            {
                                // A server "1" always replaces the local entry, and otherwise the
                                // larger number wins. For example, server "0;1;2" with local
                                // "2;0;1" gives "2;1;2": local 2 is kept at index 0, the server 1
                                // is forced at index 1, and the server 2 beats 1 at index 2.
                                if(stageClearInfoServer[i] == "1")
                                {
                                    stageClearInfoLocal[i] = "1";
                                }
                                if (Convert.ToInt32(stageClearInfoServer[i]) > Convert.ToInt32(stageClearInfoLocal[i]))
                                {
                                    stageClearInfoLocal[i] = stageClearInfoServer[i];
                                }
                                sb.Append(stageClearInfoLocal[i]);
                                sb.Append(";");
                            }

                            sb = sb.Remove(sb.Length - 1, 1);
                            ObscuredPrefs.SetString("StageClear" + section.ToString(), sb.ToString());
                            _stageManager.SetUserStageClear(section, sb.ToString());
                        }
                        else
                        {
                            // With no usable local data, the server string is used as is and is
                            // not written to prefs.
                            _stageManager.SetUserStageClear(section, stageclear);
                        }
                    }
                    else
                    {
                        // An empty server value falls back to usable local data, or null, without
                        // touching prefs.
                        if (ObscuredPrefs.HasKey("StageClear" + section.ToString()) && ObscuredPrefs.GetString("StageClear" + section.ToString()).Length <= length[(int)section])
                        {
                            _stageManager.SetUserStageClear(section, ObscuredPrefs.GetString("StageClear" + section.ToString()));
                        }
                        else
                        {
                            _stageManager.SetUserStageClear(section, null);
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Map Share & Edit

    #region EnterMap
    public void EnterFriendMap(ObscuredString nickname)
    {
        // Looks a friend's map up by its name, not by user ID.
        StartCoroutine("EnterFriendMapCoroutine", nickname);
    }

    IEnumerator EnterFriendMapCoroutine(ObscuredString nickname)
    {
        // The indicator is raised here and lowered at the end on every path, including a network
        // error.
        Singleton<Cloud>.Instance.isIndicator += 1;

        ObscuredString url = DOMAIN + "EnterFriendMap_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        // The name is Base64-encoded by EncodingUTF8 before encryption, the same way nicknames are
        // stored on the server.
        form.AddField("nickname", SecureManager.TotalEncrypt(EncodingUTF8(nickname)));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredString uid = SecureManager.TotalDecrypt(JData["uid"].ToString());
                ObscuredInt slot = SecureManager.TotalDecryptToInt(JData["slot"].ToString());
                ObscuredString mapinfo = SecureManager.TotalDecrypt(JData["mapinfo"].ToString());
                ObscuredInt maptype = SecureManager.TotalDecryptToInt(JData["maptype"].ToString());
                ObscuredInt usedblock = SecureManager.TotalDecryptToInt(JData["usedblock"].ToString());
                ObscuredInt usedtrigger = SecureManager.TotalDecryptToInt(JData["usedtrigger"].ToString());
                ObscuredInt visitor = SecureManager.TotalDecryptToInt(JData["visitor"].ToString());
                ObscuredInt clear = SecureManager.TotalDecryptToInt(JData["clear"].ToString());
                ObscuredInt mapTier = SecureManager.TotalDecryptToInt(JData["mapTier"].ToString());

                // The friend's name is stored as the caller passed it; no nickname is read from
                // the reply.
                _user.SetFriendID(uid);
                _user.SetFriendNickname(nickname);
                _user.SetFriendSlot(slot);
                _user.SetFriendMapInfo(mapinfo);
                _user.SetFriendMapType(maptype);
                _user.SetFriendUsedBlock(usedblock);
                _user.SetFriendUsedTrigger(usedtrigger);
                _user.SetFriendVisitor(visitor);
                _user.SetFriendClear(clear);
                _user.SetFriendMapTier(mapTier);

                // All friend fields are set before the thumbnail and vote steps run.
                // IntroManager's TakeFriendThumbnail runs on that object and is awaited first,
                // then the vote counts.
                yield return Singleton<IntroManager>.Instance.StartCoroutine("TakeFriendThumbnail");
                yield return StartCoroutine("CallFriendVoteInfoCoroutine");
            }
            else if (Singleton<IntroManager>.Instance != null)
            {
                // Any reply type other than "Success" opens the NoName popup, provided an
                // IntroManager exists.
                Singleton<IntroManager>.Instance.OpenPopUp(PopUpKind.NoName);
            }
        }
        Singleton<Cloud>.Instance.isIndicator -= 1;
    }

    /// <summary>
    /// The number is the random-map card index, 0 to 2, used throughout the User random-map setters
    /// and the thumbnail array.
    /// </summary>
    public void EnterRandomMap(ObscuredInt number)
    {
        StartCoroutine(EnterRandomMapCoroutine(number));
    }
    // A map already on a card is asked for again, up to 10 times; then the card keeps what it shows.
    IEnumerator EnterRandomMapCoroutine(ObscuredInt number, int retry = 0)
    {
        // Each attempt, retries included, raises and lowers the indicator for itself.
        Singleton<Cloud>.Instance.isIndicator += 1;

        ObscuredString url = DOMAIN + "EnterRandomMap_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // The player's country code is sent with the request; the reply decides which map comes
        // back.
        form.AddField("country", SecureManager.TotalEncrypt((int)_appInfo.countryCode));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            if (Singleton<IntroManager>.Instance != null)
            {
                Singleton<IntroManager>.Instance.ZoomInBlackSection(1);
            }
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredString uid = SecureManager.TotalDecrypt(JData["uid"].ToString());
                ObscuredString mapinfo = SecureManager.TotalDecrypt(JData["mapinfo"].ToString());
                ObscuredString nickname = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname"].ToString()));
                ObscuredInt slot = SecureManager.TotalDecryptToInt(JData["slot"].ToString());
                ObscuredInt maptype = SecureManager.TotalDecryptToInt(JData["maptype"].ToString());
                ObscuredInt usedblock = SecureManager.TotalDecryptToInt(JData["usedblock"].ToString());
                ObscuredInt usedtrigger = SecureManager.TotalDecryptToInt(JData["usedtrigger"].ToString());
                ObscuredInt visitor = SecureManager.TotalDecryptToInt(JData["visitor"].ToString());
                ObscuredInt clear = SecureManager.TotalDecryptToInt(JData["clear"].ToString());
                ObscuredInt mapTier = SecureManager.TotalDecryptToInt(JData["mapTier"].ToString());

                // Only user IDs are compared, not slots, so a different map by an author already
                // shown on any of the three cards also counts as a repeat.
                bool already = false;
                for(int i = 0; i < 3; i++)
                {
                    if(_user.GetRandomID(i) == uid)
                    {
                        already = true;
                        break;
                    }
                }

                if (!already)
                {
                    // All ten fields are written for the chosen card before its thumbnail and
                    // votes are requested.
                    _user.SetRandomID(number, uid);
                    _user.SetRandomNickname(number, nickname);
                    _user.SetRandomSlot(number, slot);
                    _user.SetRandomMapInfo(number, mapinfo);
                    _user.SetRandomMapType(number, maptype);
                    _user.SetRandomUsedBlock(number, usedblock);
                    _user.SetRandomUsedTrigger(number, usedtrigger);
                    _user.SetRandomVisitor(number, visitor);
                    _user.SetRandomClear(number, clear);
                    _user.SetRandomMapTier(number, mapTier);
                    // The thumbnail coroutine on IntroManager is awaited first, then the vote
                    // counts for the same card.
                    yield return Singleton<IntroManager>.Instance.StartCoroutine("TakeRandomThumbnail", number);
                    yield return StartCoroutine("CallRandomVoteInfoCoroutine", number);
                }
                else if (retry < 10)
                {
                    // The retry is not awaited, so this attempt lowers its indicator count at once
                    // while the new attempt holds its own.
                    StartCoroutine(EnterRandomMapCoroutine(number, retry + 1));
                }
            }
        }
        Singleton<Cloud>.Instance.isIndicator -= 1;
    }
    #endregion

    #region AddMapEditorSlot
    public void AddMapEditorSlot(ObscuredInt slot)
    {
        // The slot index is passed boxed as an ObscuredInt, matching the coroutine's parameter
        // type.
        StartCoroutine("AddMapEditorSlotCoroutine", slot);
    }

    IEnumerator AddMapEditorSlotCoroutine(ObscuredInt slot)
    {
        Singleton<Cloud>.Instance.isIndicator += 1;
        ObscuredString url = DOMAIN + "AddMapEditorSlot_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // The zero-based index of the slot being unlocked.
        form.AddField("slot", SecureManager.TotalEncrypt((int)slot));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // The slot price is charged only after the server reports success, through a
                // separate ChangeCrystal request that is not awaited. IntroManager must exist
                // here, since GetSlotPrice is called without a check.
                ChangeCrystal(-(int)Singleton<IntroManager>.Instance.GetSlotPrice(), 0);

                ObscuredString nickname = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname"].ToString()));
                ObscuredInt usedblock = SecureManager.TotalDecryptToInt(JData["usedblock"].ToString());
                ObscuredInt usedtrigger = SecureManager.TotalDecryptToInt(JData["usedtrigger"].ToString());
                ObscuredInt visitor = SecureManager.TotalDecryptToInt(JData["visitor"].ToString());
                ObscuredInt clear = SecureManager.TotalDecryptToInt(JData["clear"].ToString());

                // The slot count is the index plus one; unlocking slot 2 sets the count to 3.
                _user.SetUserMapSlot(slot + 1);
                // As at login, a name of "0", null or empty leaves the current map name alone.
                if (nickname != "0" && nickname != null && nickname != string.Empty)
                {
                    _user.SetMapname(slot, nickname);
                }
                _user.SetUsedBlock((slot), usedblock);
                _user.SetUsedTrigger((slot), usedtrigger);
                _user.SetVisitor((slot), visitor);
                _user.SetClear((slot), clear);
                // Cast to int to match CallVoteInfoCoroutine's parameter, since that coroutine is
                // started by name.
                yield return StartCoroutine("CallVoteInfoCoroutine",(int)slot);
                if (Singleton<IntroManager>.Instance != null)
                {
                    Singleton<IntroManager>.Instance.MyInfoShow();
                }
            }
        }
        Singleton<Cloud>.Instance.isIndicator -= 1;
    }
    #endregion

    #region InsertMapEditInfo
    public void InsertMapEditInfo()
    {
        // Public entry for opening the map editor on the chosen slot.
        StartCoroutine("InsertMapEditInfoCoroutine");
    }

    IEnumerator InsertMapEditInfoCoroutine()
    {
        // The chosen slot is read once, when the coroutine starts; a later change of choice does
        // not affect this request.
        ObscuredInt selectedNumber = _user.GetChoiceMyNumber();

        ObscuredString url = DOMAIN + "InsertMapEditInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("slot", SecureManager.TotalEncrypt((int)selectedNumber));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredString result = SecureManager.TotalDecrypt(JData["result"].ToString());
                ObscuredString nickname = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname"].ToString()));

                // Only "OK" and "Not exist nick" are handled. Any other result does nothing.
                switch ((string)result)
                {
                    case "OK":
                        // On "OK" the map name from the reply is stored before the editor opens.
                        _user.SetMapname(selectedNumber, nickname);
                        if (Singleton<IntroManager>.Instance != null)
                        {
                            Singleton<IntroManager>.Instance.GoToMapEditor();
                        }
                        break;
                    case "Not exist nick":
                        if (Singleton<IntroManager>.Instance != null)
                        {
                            // With no name yet on the server, the name prompt opens instead of the
                            // editor.
                            Singleton<IntroManager>.Instance.OpenMapname();
                        }
                        break;
                }
            }
        }
    }
    #endregion

    #region CreateNick
    public void CreateNick(ObscuredString nickname)
    {
        // Public entry for naming the chosen map slot.
        StartCoroutine("CreateNickCoroutine", nickname);
    }

    IEnumerator CreateNickCoroutine(ObscuredString nickname)
    {
        ObscuredInt selectedNumber = _user.GetChoiceMyNumber();

        ObscuredString url = DOMAIN + "CreateNick_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // The typed name is Base64-encoded by EncodingUTF8 before encryption.
        form.AddField("nick", SecureManager.TotalEncrypt(EncodingUTF8(nickname)));
        form.AddField("slot", SecureManager.TotalEncrypt((int)selectedNumber));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);


            if ("Success" == JData["type"].ToString())
            {
                ObscuredInt length = SecureManager.TotalDecryptToInt(JData["length"].ToString());
                ObscuredString newNickname = DecodingUTF8(SecureManager.TotalDecrypt(JData["nickname"].ToString()));

                // The name stored is the one the server returns, not the one that was typed.
                _user.SetMapname(selectedNumber, newNickname);

                if (Singleton<IntroManager>.Instance != null)
                {
                    Singleton<IntroManager>.Instance.OpenMapname();
                    Singleton<IntroManager>.Instance.MyInfoShow();
                }
            }
            else
            {
                // On failure the reply carries a result text that picks the notice shown.
                ObscuredString result = SecureManager.TotalDecrypt(JData["result"].ToString());

                // Compared as exact text, so the server must send this wording character for
                // character for the notice to appear.
                if (result == "long or shot Sentence")
                {
                    if (Singleton<IntroManager>.Instance != null)
                    {
                        // The notice text is chosen by country code; any code not listed gets the
                        // English text.
                        switch (_appInfo.countryCode)
                        {
                            case CountryCode.Korea:
                                Singleton<IntroManager>.Instance.nicknameNotice.text = "한글 최대 8자, 영어 최대 16자 내에 작성하세요.";
                                break;
                            case CountryCode.Japan:
                                Singleton<IntroManager>.Instance.nicknameNotice.text = "英語で16文字まで記入してください.";
                                break;
                            case CountryCode.China:
                                Singleton<IntroManager>.Instance.nicknameNotice.text = "請填寫最多英文16個字符.";
                                break;
                            default:
                                Singleton<IntroManager>.Instance.nicknameNotice.text = "Please limit to a maximum of 16 characters.";
                                break;
                        }

                        // The notice turns red once a message is set.
                        Singleton<IntroManager>.Instance.nicknameNotice.color = Color.red;
                    }
                }
                else if (result == "overlap")
                {
                    // Unlike the branch above, this one uses IntroManager without a null check.
                    switch (_appInfo.countryCode)
                    {
                        case CountryCode.Korea:
                            Singleton<IntroManager>.Instance.nicknameNotice.text = "이 맵이름은 이미 사용되고 있습니다";
                            break;
                        case CountryCode.Japan:
                            Singleton<IntroManager>.Instance.nicknameNotice.text = "このマップ名はすでに\n使われています";
                            break;
                        case CountryCode.China:
                            Singleton<IntroManager>.Instance.nicknameNotice.text = "這個暱稱重疊";
                            break;
                        default:
                            Singleton<IntroManager>.Instance.nicknameNotice.text = "This map name is\nalready in use.";
                            break;
                    }
                    
                    Singleton<IntroManager>.Instance.nicknameNotice.color = Color.red;
                }
            }
        }
    }
    #endregion

    #region View
    public void VisitMap()
    {
        // Public entry for recording a visit to the random map the player picked.
        StartCoroutine("VisitMapCoroutine");
    }

    IEnumerator VisitMapCoroutine()
    {
        ObscuredString url = DOMAIN + "VisitMap_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        // The target is the random card picked by GetChoiceRandomNumber; that map's owner ID and
        // slot identify it to the server.
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetRandomID(Singleton<User>.Instance.GetChoiceRandomNumber())));
        form.AddField("slot", SecureManager.TotalEncrypt((int)_user.GetRandomSlot(Singleton<User>.Instance.GetChoiceRandomNumber())));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
            }
        }
    }
    #endregion

    #region VoteMap
    public void VoteMap(ObscuredString vote)
    {
        // The vote text is passed boxed as an ObscuredString, matching the coroutine's parameter.
        StartCoroutine("VoteMapCoroutine", vote);
    }

    IEnumerator VoteMapCoroutine(ObscuredString vote)
    {
        ObscuredString url = DOMAIN + "VoteMap_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetRandomID(Singleton<User>.Instance.GetChoiceRandomNumber())));
        form.AddField("slot", SecureManager.TotalEncrypt((int)_user.GetRandomSlot(Singleton<User>.Instance.GetChoiceRandomNumber())));
        // The vote text is sent as given; the switch below expects "like", "unlike", "hard" or
        // "easy".
        form.AddField("vote", SecureManager.TotalEncrypt(vote));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredInt result = 0;
                // The vote text picks which counter is read back from the reply; any other text
                // leaves result at 0.
                switch ((string)vote)
                {
                    case "like":
                        result = SecureManager.TotalDecryptToInt(JData["like"].ToString());
                        break;
                    case "unlike":
                        result = SecureManager.TotalDecryptToInt(JData["unlike"].ToString());
                        break;
                    case "hard":
                        result = SecureManager.TotalDecryptToInt(JData["hard"].ToString());
                        break;
                    case "easy":
                        result = SecureManager.TotalDecryptToInt(JData["easy"].ToString());
                        break;
                }
            }
        }
    }

    public void CallVoteInfo(ObscuredInt slot)
    {
        // Cast to int because CallVoteInfoCoroutine takes an int and is started by name with a
        // boxed argument.
        StartCoroutine("CallVoteInfoCoroutine", (int)slot);
    }

    /// <summary>
    /// Fetches the four vote counters for one of the player's own slots and stores them under that
    /// slot index.
    /// </summary>
    IEnumerator CallVoteInfoCoroutine(int slot)
    {
        ObscuredString url = DOMAIN + "CallVoteInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("slot", SecureManager.TotalEncrypt(slot));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredInt like = SecureManager.TotalDecryptToInt(JData["like"].ToString());
                ObscuredInt unlike = SecureManager.TotalDecryptToInt(JData["unlike"].ToString());
                ObscuredInt hard = SecureManager.TotalDecryptToInt(JData["hard"].ToString());
                ObscuredInt easy = SecureManager.TotalDecryptToInt(JData["easy"].ToString());

                // The counters from the server replace the slot's local values outright.
                _user.SetVoteLike(slot, like);
                _user.SetVoteUnlike(slot, unlike);
                _user.SetVoteHard(slot, hard);
                _user.SetVoteEasy(slot, easy);

                if (Singleton<IntroManager>.Instance != null)
                {
                    // The editor's vote display for this slot is refreshed only when an
                    // IntroManager exists.
                    Singleton<IntroManager>.Instance.EditorVoteShow(slot);
                }
            }
        }
    }

    public void CallRandomVoteInfo(ObscuredInt number)
    {
        // Unlike CallVoteInfo, the number stays an ObscuredInt, matching this coroutine's
        // parameter type.
        StartCoroutine("CallRandomVoteInfoCoroutine", number);
    }

    IEnumerator CallRandomVoteInfoCoroutine(ObscuredInt number)
    {
        ObscuredString url = DOMAIN + "CallVoteInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        // Asks for the random card owner's ID and slot, using the same script as the player's own
        // vote query.
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetRandomID(number)));
        form.AddField("slot", SecureManager.TotalEncrypt((int)_user.GetRandomSlot(number)));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredInt like = SecureManager.TotalDecryptToInt(JData["like"].ToString());
                ObscuredInt unlike = SecureManager.TotalDecryptToInt(JData["unlike"].ToString());
                ObscuredInt hard = SecureManager.TotalDecryptToInt(JData["hard"].ToString());
                ObscuredInt easy = SecureManager.TotalDecryptToInt(JData["easy"].ToString());

                _user.SetRandomVoteLike(number, like);
                _user.SetRandomVoteUnlike(number, unlike);
                _user.SetRandomVoteHard(number, hard);
                _user.SetRandomVoteEasy(number, easy);

                if (Singleton<IntroManager>.Instance != null)
                {
                    // The refresh flag is set before the card's info panel is redrawn.
                    Singleton<IntroManager>.Instance.SetIsRefresh(true);
                    Singleton<IntroManager>.Instance.RandomInfoShow((int)number);
                }
            }
        }
    }

    public void CallFriendVoteInfo()
    {
        // Public entry for reloading the friend map's vote counts.
        StartCoroutine("CallFriendVoteInfoCoroutine");
    }

    IEnumerator CallFriendVoteInfoCoroutine()
    {
        ObscuredString url = DOMAIN + "CallVoteInfo_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        // The friend's ID, stored by EnterFriendMapCoroutine, is the only field sent.
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetFriendID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                ObscuredInt like = SecureManager.TotalDecryptToInt(JData["like"].ToString());
                ObscuredInt unlike = SecureManager.TotalDecryptToInt(JData["unlike"].ToString());
                ObscuredInt hard = SecureManager.TotalDecryptToInt(JData["hard"].ToString());
                ObscuredInt easy = SecureManager.TotalDecryptToInt(JData["easy"].ToString());

                // The results go into the single set of friend vote fields in User.
                _user.SetFriendVoteLike(like);
                _user.SetFriendVoteUnlike(unlike);
                _user.SetFriendVoteHard(hard);
                _user.SetFriendVoteEasy(easy);

                if (Singleton<IntroManager>.Instance != null)
                {
                    Singleton<IntroManager>.Instance.SetIsRefresh(true);
                    Singleton<IntroManager>.Instance.FriendInfoShow();
                }
            }
        }
    }
    #endregion

    #region RegistMap
    public void RegistMap()
    {
        // Public entry for publishing the chosen slot's map.
        StartCoroutine("RegistMapCoroutine");
    }

    IEnumerator RegistMapCoroutine()
    {
        ObscuredInt selectedNumber = _user.GetChoiceMyNumber();

        ObscuredString url = DOMAIN + "RegistMap_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("slot", SecureManager.TotalEncrypt((int)selectedNumber));
        // Sends the slot's temporary map data and type; the cost field comes from a single User
        // value, not a per-slot one.
        form.AddField("mapinfo", SecureManager.TotalEncrypt(_user.GetUserTempMapInfo(selectedNumber)));
        form.AddField("mapType", SecureManager.TotalEncrypt((int)_user.GetUserTempMapType(selectedNumber)));
        form.AddField("usedCost", SecureManager.TotalEncrypt((int)_user.GetUsedCost()));
        form.AddField("usedBlock", SecureManager.TotalEncrypt((int)_user.GetUsedBlock(selectedNumber)));
        form.AddField("usedTrigger", SecureManager.TotalEncrypt((int)_user.GetUsedTrigger(selectedNumber)));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // Once a map is published, its visitor, clear and vote counters are set to 0
                // locally, and the registration achievement is recorded.
                _user.SetVisitor(selectedNumber, 0);
                _user.SetClear(selectedNumber, 0);
                _user.SetVoteEasy(selectedNumber, 0);
                _user.SetVoteHard(selectedNumber, 0);
                _user.SetVoteLike(selectedNumber, 0);
                _user.SetVoteUnlike(selectedNumber, 0);
                _achievementManager.MapEditorRegistMap();
            }
        }
    }
    #endregion

    #endregion

    #region PlayTime & Last Try
    public void PlayTime(float time)
    {
        // The float is passed boxed, matching the coroutine's float parameter.
        StartCoroutine("PlayTimeCoroutine", time);
    }

    IEnumerator PlayTimeCoroutine(float time)
    {
        ObscuredString url = DOMAIN + "PlayTime_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // Mathf.Round rounds to the nearest whole number and sends halves to the even neighbour.
        // For example, 12.6 is sent as 13 and 2.5 as 2.
        form.AddField("time", SecureManager.TotalEncrypt((int)Mathf.Round(time)));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }

    public void LastTry(int level, int section, int localStage)
    {
        // Builds "level,section,localStage" from the values as given. For example, 2, 0, 5 gives
        // "2,0,5".
        String last = level + "," + section + "," + localStage;
        StartCoroutine("LastTryCoroutine", last);
    }

    IEnumerator LastTryCoroutine(string last)
    {
        ObscuredString url = DOMAIN + "LastTry_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("lastTry", SecureManager.TotalEncrypt(last));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }
    #endregion

    #region BSG
    public void BSG()
    {
        // Public entry for reporting the selected level and stage.
        StartCoroutine("BSGCoroutine");
    }

    IEnumerator BSGCoroutine()
    {
        ObscuredString url = DOMAIN + "BSG_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // The selected level is cast to int; the selected stage is encrypted in whatever type
        // StageManager returns.
        form.AddField("bsg", SecureManager.TotalEncrypt((int)_stageManager.GetSelectLevel()));
        form.AddField("stage", SecureManager.TotalEncrypt(_stageManager.GetSelectStage()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }

    public void MyLast()
    {
        // Public entry for reporting the player's current stage position.
        StartCoroutine("MyLastCoroutine");
    }

    IEnumerator MyLastCoroutine()
    {
        int level = (int)_stageManager.GetSelectLevel();
        // The section index is shifted to start at 1 here. For example, level 2, section index 0
        // and local stage 5 give "2,1,5", whereas LastTry sends its section argument unshifted.
        int section = (int)_stageManager.GetSelectSection() + 1;
        int localStage = _stageManager.GetSelectLocalStage();
        String last = level + "," + section + "," + localStage;

        ObscuredString url = DOMAIN + "MyLast_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        form.AddField("myLast", SecureManager.TotalEncrypt(last));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }
    #endregion

    #region Achievement
    public void GetAchievement()
    {
        // Public entry for reloading achievement counters; on success it also pushes the merged
        // values back.
        StartCoroutine("GetAchievementCoroutine");
    }

    IEnumerator GetAchievementCoroutine()
    {
        ObscuredString url = DOMAIN + "GetAchievement_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            // On network failure, every counter comes from ObscuredPrefs and nothing is sent back
            // to the server.
            _achievementManager.showOpening = ObscuredPrefs.GetInt("ShowOpening");
            _achievementManager.usePen = ObscuredPrefs.GetInt("UsePen");
            _achievementManager.damagedCount = ObscuredPrefs.GetInt("DamagedCount");
            _achievementManager.failToJump = ObscuredPrefs.GetInt("FailToJump");
            _achievementManager.useFireAltar = ObscuredPrefs.GetInt("UseFireAltar");
            _achievementManager.mapEditorRegist = ObscuredPrefs.GetInt("MapEditorRegist");
            _achievementManager.mapEditorRandom = ObscuredPrefs.GetInt("MapEditorRandom");
            _achievementManager.mapEditorVote = ObscuredPrefs.GetInt("MapEditorVote");
            _achievementManager.mapEditorClear = ObscuredPrefs.GetInt("MapEditorClear");
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                try
                {
                    // Achievement counters in this reply are plain numbers, not decrypted as other
                    // replies are, so Convert.ToInt32 reads the text directly.
                    ObscuredInt showOpening = Convert.ToInt32(JData["ShowOpening"].ToString());
                    ObscuredInt usePen = Convert.ToInt32(JData["UsePen"].ToString());
                    ObscuredInt damagedCound = Convert.ToInt32(JData["DamagedCount"].ToString());
                    ObscuredInt failToJump = Convert.ToInt32(JData["FailToJump"].ToString());
                    ObscuredInt useFireAltar = Convert.ToInt32(JData["UseFireAltar"].ToString());
                    ObscuredInt mapEditorRegist = Convert.ToInt32(JData["MapEditorRegist"].ToString());
                    ObscuredInt mapEditorRandom = Convert.ToInt32(JData["MapEditorRandom"].ToString());
                    ObscuredInt mapEditorVote = Convert.ToInt32(JData["MapEditorVote"].ToString());
                    ObscuredInt mapEditorClear = Convert.ToInt32(JData["MapEditorClear"].ToString());
                    ObscuredInt localShowOpening = ObscuredPrefs.GetInt("ShowOpening");
                    ObscuredInt localUsePen = ObscuredPrefs.GetInt("UsePen");
                    ObscuredInt localDamagedCound = ObscuredPrefs.GetInt("DamagedCount");
                    ObscuredInt localFailToJump = ObscuredPrefs.GetInt("FailToJump");
                    ObscuredInt localUseFireAltar = ObscuredPrefs.GetInt("UseFireAltar");
                    ObscuredInt localMapEditorRegist = ObscuredPrefs.GetInt("MapEditorRegist");
                    ObscuredInt localMapEditorRandom = ObscuredPrefs.GetInt("MapEditorRandom");
                    ObscuredInt localMapEditorVote = ObscuredPrefs.GetInt("MapEditorVote");
                    ObscuredInt localMapEditorClear = ObscuredPrefs.GetInt("MapEditorClear");

                    // Each counter keeps the larger of the server and local values. For example,
                    // server 3 and local 5 give 5.
                    _achievementManager.showOpening = showOpening > localShowOpening ? showOpening : localShowOpening;
                    _achievementManager.usePen = usePen > localUsePen ? usePen : localUsePen;
                    _achievementManager.damagedCount = damagedCound > localDamagedCound ? damagedCound : localDamagedCound;
                    _achievementManager.failToJump = failToJump > localFailToJump ? failToJump : localFailToJump;
                    _achievementManager.useFireAltar = useFireAltar > localUseFireAltar ? useFireAltar : localUseFireAltar;
                    _achievementManager.mapEditorRegist = mapEditorRegist > localMapEditorRegist ? mapEditorRegist : localMapEditorRegist;
                    _achievementManager.mapEditorRandom = mapEditorRandom > localMapEditorRandom ? mapEditorRandom : localMapEditorRandom;
                    _achievementManager.mapEditorVote = mapEditorVote > localMapEditorVote ? mapEditorVote : localMapEditorVote;
                    _achievementManager.mapEditorClear = mapEditorClear > localMapEditorClear ? mapEditorClear : localMapEditorClear;
                }
                catch
                {
                    _achievementManager.showOpening = ObscuredPrefs.GetInt("ShowOpening");
                    _achievementManager.usePen = ObscuredPrefs.GetInt("UsePen");
                    _achievementManager.damagedCount = ObscuredPrefs.GetInt("DamagedCount");
                    _achievementManager.failToJump = ObscuredPrefs.GetInt("FailToJump");
                    _achievementManager.useFireAltar = ObscuredPrefs.GetInt("UseFireAltar");
                    _achievementManager.mapEditorRegist = ObscuredPrefs.GetInt("MapEditorRegist");
                    _achievementManager.mapEditorRandom = ObscuredPrefs.GetInt("MapEditorRandom");
                    _achievementManager.mapEditorVote = ObscuredPrefs.GetInt("MapEditorVote");
                    _achievementManager.mapEditorClear = ObscuredPrefs.GetInt("MapEditorClear");
                }
                // Uploads the merged values right after a successful reply, so whichever side was
                // ahead is copied to the server.
                SetAchievement();
            }
        }
    }

    public void SetAchievement()
    {
        // Public entry for uploading the AchievementManager counters as they stand.
        StartCoroutine("SetAchievementCoroutine");
    }

    IEnumerator SetAchievementCoroutine()
    {
        ObscuredString url = DOMAIN + "SetAchievement_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // Each counter is cast to int and encrypted under the same key name that
        // GetAchievementCoroutine reads.
        form.AddField("ShowOpening", SecureManager.TotalEncrypt((int)_achievementManager.showOpening));
        form.AddField("UsePen", SecureManager.TotalEncrypt((int)_achievementManager.usePen));
        form.AddField("DamagedCount", SecureManager.TotalEncrypt((int)_achievementManager.damagedCount));
        form.AddField("FailToJump", SecureManager.TotalEncrypt((int)_achievementManager.failToJump));
        form.AddField("UseFireAltar", SecureManager.TotalEncrypt((int)_achievementManager.useFireAltar));
        form.AddField("MapEditorRegist", SecureManager.TotalEncrypt((int)_achievementManager.mapEditorRegist));
        form.AddField("MapEditorRandom", SecureManager.TotalEncrypt((int)_achievementManager.mapEditorRandom));
        form.AddField("MapEditorVote", SecureManager.TotalEncrypt((int)_achievementManager.mapEditorVote));
        form.AddField("MapEditorClear", SecureManager.TotalEncrypt((int)_achievementManager.mapEditorClear));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }
    #endregion

    #region Mail
    public void GetMail()
    {
        // Public entry for reloading the mailbox; after a successful load it filters and
        // re-uploads it.
        StartCoroutine("GetMailCoroutine");
    }

    IEnumerator GetMailCoroutine()
    {
        ObscuredString url = DOMAIN + "GetMail_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
            // Ends early, so a network error never reaches the SetMail call at the bottom.
            yield break;
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {
                // The server's current stamp is an int in the same form as each mail's Date, so
                // the two can be compared as numbers.
                ObscuredInt nowTime = SecureManager.TotalDecryptToInt(JData["nowTime"].ToString());
                ObscuredString mailJson = DecodingUTF8(SecureManager.TotalDecrypt(JData["contents"].ToString()));

                // "Empty" is the marker SetMailCoroutine writes for no mail; anything else is
                // expected to be the count-prefixed form.
                if (mailJson != "Empty")
                {
                    // The local mailbox is cleared and rebuilt from the server copy, not merged
                    // with it.
                    _user.mailBox.Clear();
                    // Element 1 of the split on '_' is the JSON object that follows the "N_" count
                    // prefix written by SetMailCoroutine.
                    JsonData mails = JsonMapper.ToObject(mailJson.ToString().Split('_')[1]);
                    for (int i = 0; i < mails.Count; i++)
                    {
                        // Properties are read under the keys "0", "1" and onward, matching how
                        // SetMailCoroutine numbers them. mails.Count is the number of properties.
                        JsonData contents = mails[i.ToString()];
                        ObscuredString contentsDescription = contents["Description"].ToString();
                        ObscuredInt contentsAmount = Convert.ToInt32(contents["Amount"].ToString());
                        ObscuredInt contentsTime = Convert.ToInt32(contents["Date"].ToString());

                        // Keeps a mail only while its Date is at or after the current stamp. For
                        // example, with a current stamp of 100, a mail dated 100 stays and one
                        // dated 99 is dropped.
                        if (nowTime <= contentsTime)
                        {
                            Mail mail = new Mail();
                            mail.description = contentsDescription;
                            mail.amount = contentsAmount;
                            mail.date = contentsTime;
                            _user.mailBox.Add(mail);
                        }
                    }
                }
                else
                {
                    _user.mailBox.Clear();
                }
            }
            else
            {
                // A reply type other than "Success" ends the coroutine without calling SetMail.
                yield break;
            }
        }
        // Writes the filtered list back, so dropped mails are removed from the server copy as
        // well.
        SetMail();
    }

    public void SetMail()
    {
        // Public entry for uploading the whole mailbox as it stands.
        StartCoroutine("SetMailCoroutine");
    }

    IEnumerator SetMailCoroutine()
    {
        // The format is the mail count, then '_', then a JSON object. Two mails give
        // 2_{"0":{...},"1":{...}}. Every value, numbers included, is written as a quoted string,
        // which GetMailCoroutine parses back with Convert.ToInt32.
        ObscuredString contents = _user.mailBox.Count.ToString() + "_";
        if (_user.mailBox.Count == 0)
        {
            // An empty mailbox is sent as the literal "Empty", which GetMailCoroutine checks for
            // before splitting.
            contents = "Empty";
        }
        else
        {
            contents += "{";
            for (int i = 0; i < _user.mailBox.Count; i++)
            {
                if (i > 0)
                {
                    contents += ",";
                }
                contents += "\"" + i + "\":";
                contents += "{\"Description\":";
                contents += "\"" + _user.mailBox[i].description + "\",";
                contents += "\"Amount\":";
                contents += "\"" + _user.mailBox[i].amount + "\",";
                contents += "\"Date\":";
                contents += "\"" + _user.mailBox[i].date + "\"}";
            }
            contents += "}";
        }


        ObscuredString url = DOMAIN + "SetMail_Secure.php";

        // 서버로 보낼 POST의 Form을 만듬
        WWWForm form = new WWWForm();
        form.AddField("uid", SecureManager.TotalEncrypt(_user.GetUserID()));
        // The contents are Base64-encoded by EncodingUTF8 and then encrypted; GetMailCoroutine
        // reverses both steps in the opposite order.
        form.AddField("contents", SecureManager.TotalEncrypt(EncodingUTF8(contents)));

        // URL로 request. 그리고 이 request에 POST Form을 부가기능(?)으로 첨부
        WWW www = new WWW(url, form);
        yield return www;

        // 서버 처리에 문제가 생기면 종료
        if (www.error != null) {
            print(www.error);
        }
        // 서버 처리에 문제가 생기지 않았다면....
        else
        {
            // 서버로 부터 응답된 String를 ObscuredString 형식으로 받음
            ObscuredString json_text = www.text;

            // 받은 응답 String으로 부터 Parsing하여 LitJson 형식의 변수로 저장
            JsonData JData = JsonMapper.ToObject(json_text);

            if ("Success" == JData["type"].ToString())
            {

            }
        }
    }

    public void AcceptMail(int i)
    {
        // Only an index below the mailbox count passes the check; otherwise nothing happens.
        if(_user.mailBox.Count > i)
        {
            // The amount is saved before the mail is removed. The list upload and the crystal
            // change are separate requests that are not awaited, so they may finish in either
            // order.
            ObscuredInt temp = _user.mailBox[i].amount;
            _user.mailBox.RemoveAt(i);
            SetMail();
            ChangeCrystal(temp, 0);
        }
    }

    public void AcceptAllMail()
    {
        // Sums every amount before clearing. For example, mails of 100 and 50 add 150 crystals.
        // ChangeCrystal is called even when the sum is 0.
        ObscuredInt temp = 0;
        for (int i = 0; i < _user.mailBox.Count; i++)
        {
            temp += _user.mailBox[i].amount;
        }
        _user.mailBox.Clear();
        ChangeCrystal(temp, 0);
        SetMail();
    }

    public void AddMail(ObscuredString description, ObscuredInt amount, ObscuredInt period)
    {
        // Public entry for adding a mail that stays valid for the given number of days.
        StartCoroutine(AddMailCoroutine(description, amount, period));
    }

    IEnumerator AddMailCoroutine(ObscuredString description, ObscuredInt amount, ObscuredInt period)
    {
        // Waits for a fresh server date first. If that request fails, the previous connectDate is
        // used.
        yield return StartCoroutine("GetServerDateCoroutine");
        DateTime mailDate = Singleton<Manager>.Instance.connectDate.AddDays(period);
        // The expiry day is written as zero-padded year, month and day digits and then parsed to
        // an int, the same form GetMailCoroutine compares with nowTime. For example, a period of 7
        // gives the day seven days after connectDate.
        String connectDate = mailDate.Year.ToString("D4") + mailDate.Month.ToString("D2") + mailDate.Day.ToString("D2");

        print(connectDate);

        Mail mail = new Mail();
        mail.description = description;
        mail.amount = amount;
        mail.date = Convert.ToInt32(connectDate);
        _user.mailBox.Add(mail);

        // The new mail is only added locally and then the whole mailbox is uploaded; nothing is
        // read back.
        SetMail();
    }
    #endregion

    #region MapThumbnail

    #region Taking Thumbnail
    IEnumerator UploadingJPG(Texture2D texture)
    {
        // The file is named after the slot chosen when the upload starts.
        ObscuredInt selectedNumber = _user.GetChoiceMyNumber();
        // Encoded at JPG quality 20, and the texture is destroyed right after, so a caller of
        // TakeThumbnail must not use that texture again.
        byte[] bytes = texture.EncodeToJPG(20);
        Destroy(texture);

        ObscuredString url;
        // Slot 0 is uploaded as uid.jpg and any other slot as uid_N.jpg, the same names the
        // download methods build.
        if ((int)selectedNumber == 0)
        {
            url = _user.GetUserID() + ".jpg";
        }

        else
        {
            url = _user.GetUserID() + "_" + selectedNumber + ".jpg";
        }

        WWWForm form = new WWWForm();
        // Sent as a multipart form field named "file", using the built name as its file name.
        form.AddBinaryData("file", bytes, url, "image/jpg");
        WWW w = new WWW(DOMAIN + uploadfileDomain, form);
        while (!w.isDone) yield return w;
        // A failed upload is only printed; nothing on the client changes.
        if (w.error != null) {
            print(w.error);
        }
    }

    /// <summary>
    /// Takes ownership of the texture, since UploadingJPG destroys it once it has been encoded.
    /// </summary>
    public void TakeThumbnail(Texture2D texture)
    {
        StartCoroutine(UploadingJPG(texture));
    }
    #endregion

    #region Loading Own Thumbnail
    /// <summary>
    /// These public iterators must themselves be run by the caller, for example with StartCoroutine
    /// or a yield. Each one then starts the named download and waits for it.
    /// </summary>
    public IEnumerator DownloadThumbnail(int number)
    {
        yield return StartCoroutine("DownloadingJPG", number);
    }

    public IEnumerator DownloadRandomThumbnail(int number)
    {
        yield return StartCoroutine("DownloadingRandomJPG", number);
    }

    public IEnumerator DownloadFriendThumbnail()
    {
        yield return StartCoroutine("DownloadingFriendJPG");
    }

    /// <summary>
    /// The slot number indexes a three-element array, so only 0, 1 and 2 are valid.
    /// </summary>
    IEnumerator DownloadingJPG(int number)
    {
        string url;

        if (number == 0)
        {
            // Slot 0 maps to uid.jpg and slot 2 to uid_2.jpg, matching the names UploadingJPG
            // uses.
            url = DOMAIN + downLoadfileDomain + _user.GetUserID() + ".jpg";
        }
        else
        {
            url = DOMAIN + downLoadfileDomain + _user.GetUserID() + "_" + number + ".jpg";
        }

        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            print(w.error);
            // A failed download clears the entry, so MyMapThumbnail returns null rather than an
            // older image.
            _myMapThumbnails[number] = null;
        }
        else
        {
            _myMapThumbnails[number] = w.texture;
        }
    }

    /// <summary>
    /// Returns null until a download for that slot succeeds.
    /// </summary>
    public Texture2D MyMapThumbnail(int number) { return _myMapThumbnails[number]; }
    #endregion

    #region Loading Another Thumbnail
    /// <summary>
    /// Builds the file name from the random card owner's ID and slot, using the same naming rule as
    /// the player's own thumbnails.
    /// </summary>
    IEnumerator DownloadingRandomJPG(int number)
    {
        string url;

        if (_user.GetRandomSlot(number) == 0)
        {
            url = DOMAIN + downLoadfileDomain + _user.GetRandomID(number) + ".jpg";
        }
        else
        {
            url = DOMAIN + downLoadfileDomain + _user.GetRandomID(number) + "_" + _user.GetRandomSlot(number) + ".jpg";
        }

        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            print(w.error);
            _myRandomMapThumbnails[number] = null;
        }
        else
        {
            _myRandomMapThumbnails[number] = w.texture;
        }
    }

    /// <summary>
    /// Returns null for a card whose download failed or has not run yet.
    /// </summary>
    public Texture2D RandomMapThumbnail(int number) { return _myRandomMapThumbnails[number]; }

    /// <summary>
    /// Uses the friend ID and slot stored by EnterFriendMapCoroutine, so those must be set before
    /// this runs.
    /// </summary>
    IEnumerator DownloadingFriendJPG()
    {
        string url;

        if (_user.GetFriendSlot() == 0)
        {
            url = DOMAIN + downLoadfileDomain + _user.GetFriendID() + ".jpg";
        }
        else
        {
            url = DOMAIN + downLoadfileDomain + _user.GetFriendID() + "_" + _user.GetFriendSlot() + ".jpg";
        }

        WWW w = new WWW(url);
        yield return w;
        if (w.error != null)
        {
            print(w.error);
            _myFriendMapThumbnails = null;
        }
        else
        {
            _myFriendMapThumbnails = w.texture;
        }
    }

    /// <summary>
    /// Returns null after a failed friend download.
    /// </summary>
    public Texture2D FriendMapThumbnail() { return _myFriendMapThumbnails; }
    #endregion
    #endregion
}
