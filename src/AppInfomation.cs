/*
 * Detects the running platform and the device language once, in Awake, and exposes them as shared
 * fields on the singleton. The same object also holds the inspector-set market, free flag and
 * version. Tutorials read countryCode from here to pick their text, and the language choice is
 * also written as an integer under the "CountryCode" key in the obscured prefs.
 */
using UnityEngine.Purchasing;
using PlayerPrefs = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs;

public class AppInfomation : Singleton<AppInfomation>
{
    public Market market;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool freeApp = false;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat version = 2.013f;
    [System.NonSerialized]
    public OS os;
    [System.NonSerialized]
    public CountryCode countryCode;

    void Awake()
    {
        // Android and other platforms keep the serialized market value; only iOS overwrites it
        // with APPSTORE.
        switch(UnityEngine.Application.platform)
        {
            case UnityEngine.RuntimePlatform.Android:
                os = OS.Android;
                break;
            case UnityEngine.RuntimePlatform.IPhonePlayer:
                os = OS.IOS;
                market = Market.APPSTORE;
                break;
            default:
                os = OS.ETC;
                break;
        }

        // All three Chinese language values collapse to China. Any language not listed becomes ETC
        // and stores 4.
        switch(UnityEngine.Application.systemLanguage)
        {
            case UnityEngine.SystemLanguage.Korean:
                countryCode = CountryCode.Korea;
                PlayerPrefs.SetInt("CountryCode", 0);
                break;
            case UnityEngine.SystemLanguage.Japanese:
                countryCode = CountryCode.Japan;
                PlayerPrefs.SetInt("CountryCode", 1);
                break;
            case UnityEngine.SystemLanguage.Chinese:
            case UnityEngine.SystemLanguage.ChineseSimplified:
            case UnityEngine.SystemLanguage.ChineseTraditional:
                countryCode = CountryCode.China;
                PlayerPrefs.SetInt("CountryCode", 3);
                break;
            case UnityEngine.SystemLanguage.English:
                countryCode = CountryCode.USA;
                PlayerPrefs.SetInt("CountryCode", 2);
                break;
            default:
                countryCode = CountryCode.ETC;
                PlayerPrefs.SetInt("CountryCode", 4);
                break;
        }
    }
}
