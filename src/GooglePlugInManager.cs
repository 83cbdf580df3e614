/*
 * Runs Google Play in-app purchases on Android. At start the object survives only on Android
 * builds for the Google market; there it gets the Unity activity and starts billing setup through
 * the Java plugin, with key parts chosen by the free-app flag. The Java side answers through the
 * methods ending in _J, and the init answer sets the flag that lets purchases start. After a
 * successful consume, the purchase JSON and signature are checked by the server. Only when the
 * server reports Success is the receipt uploaded and crystals granted for the product ID. strLog
 * holds the latest status text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

public class GooglePlugInManager : Singleton<GooglePlugInManager>
{
	/// <summary>
	/// Set only in Start, and only for Google-market Android builds. It stays null elsewhere, and
	/// InAppInit skips the Java call while it is null.
	/// </summary>
	private AndroidJavaObject curActivity;					/* GooglePlugin Android 플러그인 객체 */
	/// <summary>
	/// Base server URL. Endpoint file names are appended to it, e.g. DOMAIN + "Verify.php".
	/// </summary>
	private ObscuredString DOMAIN = SecureManager.ServerAddress;					/* 서버 도메인 정보 */
	/// <summary>
	/// Set only by InAppInitResult_J. While it is false, InAppBuyItem writes a log line and starts
	/// no purchase.
	/// </summary>
	private bool _isInit;											/* IsInit 성공시 true */
	
	/* Log 정보 */
	[System.NonSerialized]
	public string strLog = string.Empty;
	
	/* 구글 외부결제 상품 ID */
	// cash
	public const string cash3000 = "cash3000";
	/// <summary>
	/// These IDs are matched against the Sku from the consume result in PurchaseItem. An ID with no
	/// case there grants nothing.
	/// </summary>
	public const string cash5000 = "cash5000";
	public const string cash10000 = "cash10000";
	public const string cash30000 = "cash30000";
	public const string cash50000 = "cash50000";
	public const string cash100000 = "cash100000";

	/* Unity Start */
	void Start()
	{
		// 구글 마켓 번들인 경우 인앱 구매 처리
		if(Singleton<AppInfomation>.Instance.os == OS.Android && Singleton<AppInfomation>.Instance.market == Market.GOOGLE)
		{
			// Keeps this object across scene loads, so the _J callbacks, which no C# code here
			// calls, still have a receiver after the scene changes.
			DontDestroyOnLoad(this);

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// The running Android activity, on which the InAppInit_U and InAppBuyItem_U plugin
			// methods are called.
			curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			if(curActivity != null)
			{
				InAppInit();
			}
			else
			{
				strLog = "CurActivity Null";
			}
		}
		else
		{
			// Other platforms and markets remove the whole GameObject, so no billing code runs
			// there.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// IAB Init (bool)
	/// </summary>
	/// <param name="bDebug">Debug 버젼은 true, Release 버젼은 false</param>
	public void InAppInit(bool bDebug = false)
	{
        // Four key parts, passed to InAppInit_U in this order. The set is picked by the freeApp
        // flag.
        ObscuredString base64PK = "";
        ObscuredString verifyPK = "";
        ObscuredString pack1PK = "";
        ObscuredString pack2PK = "";

        if (Singleton<AppInfomation>.Instance.freeApp)
        {
            base64PK    = "FREE_APP_LICENSE_KEY_PART1";
            verifyPK    = "FREE_APP_LICENSE_KEY_PART2";
            pack1PK     = "FREE_APP_LICENSE_KEY_PART3";
            pack2PK     = "FREE_APP_LICENSE_KEY_PART4";

        }
        else
        {
            base64PK    = "PAID_APP_LICENSE_KEY_PART1";
            verifyPK    = "PAID_APP_LICENSE_KEY_PART2";
            pack1PK     = "PAID_APP_LICENSE_KEY_PART3";
            pack2PK     = "PAID_APP_LICENSE_KEY_PART4";

        }

		if(curActivity != null)
			curActivity.Call("InAppInit_U", base64PK.ToString(), verifyPK.ToString(), pack1PK.ToString(), pack2PK.ToString(), bDebug);
	}

	// IAB Init 콜백
	void InAppInitResult_J(string strResult)
	{
		// The result text is only logged. Any arrival of this callback sets _isInit, whatever
		// strResult says.
		strLog = "InApp Init " + strResult;
		_isInit = true;
	}

	/// <summary>
	/// 아이템 구매(ItemId)
	/// </summary>
	/// <param name="strItemId">ItemID (반드시 해당 Item은 구글 상점에 등록돼 있어야 한다.)</param>
	public void InAppBuyItem(string strItemId)
	{
		if(_isInit)
		{
			// Starts the Google purchase flow. Outcomes come back through InAppBuyItemResult_J and
			// InAppConsumeResult_J.
			curActivity.Call("InAppBuyItem_U", strItemId);
		}
		else
		{
			strLog = "curActivity Null";
		}
		
	}
	
	// 구매 결과 콜백
	void InAppBuyItemResult_J(string strResult)
	{
		// strResult must be an integer string, or Convert.ToInt32 throws.
		long nResult = System.Convert.ToInt32(strResult);
		
		switch(nResult)
		{
		
		// -1005 is logged as a user cancel. Every other code is logged as a failure; crystals are
		// granted only through the consume callback.
		case -1005:
			strLog = "InAppBuyItem Cancel";
			break;
		
		default:
			strLog = "InAppBuyItem Failed";
			break;
			
		}
	}
	
	// 재화 소비 처리 결과 콜백
	void InAppConsumeResult_J(string strResult)
	{
		JsonData jsonDT = JsonMapper.ToObject(strResult);
		// The JSON needs a Result field that parses as an integer. Only 0 goes on to verification.
		long Result = System.Convert.ToInt32(jsonDT["Result"].ToString());
		switch (Result)
		{
			case 0: // 성공
				strLog = "InAppConsume Success";
                ObscuredString purchaseData = jsonDT["OrderId"].ToString();
				ObscuredString sku = jsonDT["Sku"].ToString();
                ObscuredString inappjson = jsonDT["purchaseData"].ToString();
                ObscuredString signature = jsonDT["signature"].ToString();

				// purchaseData and signature go to the server check. The Sku is passed as pid and
				// decides the crystal amount once the server approves.
				StartCoroutine(CheckVerifyCoroutine(inappjson, signature, sku));
				
				break;
			default: // 실패
				strLog = "InAppConsume Failed";
				break;
		}
	}
	
	/// <summary>
	/// Json 문자열 Google 서버로 전달, Receipt type 반환 예상
	/// </summary>
	/// <param name="json">InApp.purchaseData : (string)(JsonData)</param>
	/// <param name="signature">InApp.signature</param>
	/// <param name="pid"> 아이템ID </param>
	public void CheckVerify(ObscuredString json, ObscuredString signature, ObscuredString pid)
	{
		StartCoroutine(CheckVerifyCoroutine(json, signature, pid));
	}
	
	IEnumerator CheckVerifyCoroutine(ObscuredString json, ObscuredString signature, ObscuredString pid)
	{
        int free;
        // Sent as 1 for freeApp builds and 0 otherwise.
        if (Singleton<AppInfomation>.Instance.freeApp == true)
            free = 1;
        else
            free = 0;

		string url = (string)DOMAIN + "Verify.php";
		WWWForm form = new WWWForm();
		
        // Each field is encrypted with SecureManager.TotalEncrypt before posting.
        form.AddField("free", SecureManager.TotalEncrypt(free));
		form.AddField("json", SecureManager.TotalEncrypt((string)json));
		form.AddField("signature", SecureManager.TotalEncrypt((string)signature));

		WWW www = new WWW(url, form);
		// Suspends the coroutine until the POST finishes.
		yield return www;
		
		if(www.error != null)
		{
			print(www.error);
			strLog = "Error - CheckVerify - " + www.error;
		}
		else
		{
			ObscuredString json_text = www.text;
			JsonData JData = JsonMapper.ToObject((string)json_text);
			
			// The reply must be JSON with a type field. Only the exact text "Success" continues.
			if("Success" == JData["type"].ToString())
			{
				strLog = "Success - CheckVerify : " + (string)pid;
				
				// Starts the upload as its own coroutine without waiting for it. PurchaseItem runs
				// straight after, whatever the upload result is.
				ReceiptUpload(json);

				PurchaseItem(pid);
			}
			else
			{
				strLog = "Error - CheckVerify";
			}
		}
	}

	/// <summary>
	/// 영수증 문자열 서버로 전달
	/// </summary>
	/// <param name="receipt">결제 영수증 문자열</param>
	public void ReceiptUpload(ObscuredString receipt)
	{
		// The string-name form of StartCoroutine passes one argument and lets the coroutine be
		// stopped by name.
		StartCoroutine("ReceiptUploadCoroutine", receipt);
	}
	
	IEnumerator ReceiptUploadCoroutine(ObscuredString receipt)
	{
		string url = (string)DOMAIN + "Receipt.php";
		WWWForm form = new WWWForm();
		// Posts the user ID and the UTF-8-encoded receipt, each encrypted.
		form.AddField("uid", SecureManager.TotalEncrypt((string)Singleton<User>.Instance.GetUserID()));
        form.AddField("uploadreceipt", SecureManager.TotalEncrypt(Singleton<ServerInterface_Secure>.Instance.EncodingUTF8((string)receipt)));
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if(www.error != null)
		{
			print(www.error);
			strLog = "Error - ReceiptUpload : " + www.error;
		}
		else
		{
			ObscuredString json_text = www.text;
			JsonData JData = JsonMapper.ToObject((string)json_text);
			
			// The upload result is only logged and does not affect the grant.
			if("Success" == JData["type"].ToString())
			{
				strLog = "Success - ReceiptUpload";
			}
			else
			{
				strLog = "Error - ReceiptUpload";
			}
		}
	}

	/// <summary>
	/// Maps a product ID to crystals and passes the amount to ChangeCrystal with 1: cash3000 gives
	/// 300, cash5000 550, cash10000 1200, cash30000 3900, cash50000 7000, cash100000 15000. Nothing
	/// is granted when the user is not logged in or the ID matches no case.
	/// </summary>
	void PurchaseItem(ObscuredString buyID)
	{
		switch((string)buyID)
		{
		case cash3000:
			if(Singleton<User>.Instance.login)
			{
				if(Singleton<User>.Instance.GetUserBuyNumber() == 0)
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(300, 1);
				}
				else
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(300, 1);

					
				}
				// The store is reopened only when an IntroManager instance exists.
				if(null != Singleton<IntroManager>.Instance)
				{
					Singleton<IntroManager>.Instance.OpenStore();
				}
			}
			
			break;
		case cash5000:
			if(Singleton<User>.Instance.login)
			{
				if(Singleton<User>.Instance.GetUserBuyNumber() == 0)
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(550, 1);
				}
				else
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(550, 1);
				}
				if(null != Singleton<IntroManager>.Instance)
				{
					Singleton<IntroManager>.Instance.OpenStore();
				}
			}
			break;
		case cash10000:
			if(Singleton<User>.Instance.login)
			{
				if(Singleton<User>.Instance.GetUserBuyNumber() == 0)
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(1200, 1);
				}
				else
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(1200, 1);
				}
				if(null != Singleton<IntroManager>.Instance)
				{
					Singleton<IntroManager>.Instance.OpenStore();
				}
			}
			break;
		
		case cash30000:
			if(Singleton<User>.Instance.login)
			{
				if(Singleton<User>.Instance.GetUserBuyNumber() == 0)
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(3900, 1);
				}
				else
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(3900, 1);
					
				}
				if(null != Singleton<IntroManager>.Instance)
				{
					Singleton<IntroManager>.Instance.OpenStore();
				}
			}
			break;

		case cash50000:
			if(Singleton<User>.Instance.login)
			{
				if(Singleton<User>.Instance.GetUserBuyNumber() == 0)
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(7000, 1);
				}
				else
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(7000, 1);
				}
				if(null != Singleton<IntroManager>.Instance)
				{
					Singleton<IntroManager>.Instance.OpenStore();
				}
			}
			break;
		
		// Largest pack: cash100000 grants 15000 crystals under the same login and store rules.
		case cash100000:
			if(Singleton<User>.Instance.login)
			{
				if(Singleton<User>.Instance.GetUserBuyNumber() == 0)
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(15000, 1);
				}
				else
				{
                    Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(15000, 1);
				}
				if(null != Singleton<IntroManager>.Instance)
				{
					Singleton<IntroManager>.Instance.OpenStore();
				}
			}
			break;
		}
	}
}
