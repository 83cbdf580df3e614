/*
 * Manages character skins on the intro screen for two characters, Mongdang and Duckchun. Start
 * caches each skin's model object, then SkinInit does two things in order: it builds the owned or
 * not-owned table from the inherited ownership lists, and it restores each saved selection. UI
 * buttons call SelectMongdangSkin or SelectDuckchunSkin with a skin name. An owned skin is applied
 * and saved to ObscuredPrefs; any other skin opens a purchase popup. PurchaseSkin then checks
 * crystals, marks the skin owned, reports the change to the server interface and reruns SkinInit.
 * _selectPurchaseSkinType is shared state: it records which character the popup or open tab refers
 * to, and it decides which highlight gets its rim colour.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class IntroSkinManager : SkinManager
{
     /// <summary>
     /// Set by OpenSkinList when tab 0 or 1 opens and by each OpenPurchasePopup overload.
     /// PurchaseSkin reads it to choose which ownership list to update, and the Change*Skin methods
     /// read it to decide whether to light the rim.
     /// </summary>
     private SkinType _selectPurchaseSkinType;
     /// <summary>
     /// Skin chosen in the last Mongdang purchase popup; PurchaseSkin reads it only when
     /// _selectPurchaseSkinType is Mongdang.
     /// </summary>
     private MongdangSkin _selectPurchaseMongdangSkin;
     private DuckchunSkin _selectPurchaseDuckchunSkin;
     /// <summary>
     /// Panels switched by OpenSkinList, indexed by tab; OpenSkinList expects each panel's second
     /// child to have a first child holding a particle object.
     /// </summary>
     public GameObject[] skinList;
     /// <summary>
     /// Buttons indexed by the int value of MongdangSkin, so the array needs at least
     /// MongdangSkin.Count entries.
     /// </summary>
     public TMPro.TextMeshProUGUI[] _mongdangButtonTexts;
     public TMPro.TextMeshProUGUI[] _duckchunButtonTexts;
     /// <summary>
     /// Parent whose children, in enum order, are the Mongdang skin models; GetSkinModels copies
     /// the first MongdangSkin.Count of them.
     /// </summary>
     public Transform mongdangSkinObject;
     private GameObject[] _mongdangSkinObjects;
     /// <summary>
     /// Value 1 means the skin is owned and 0 means it is not; ActiveSkinList rebuilds it, and
     /// InitCharacterSkin and SelectMongdangSkin look skins up in it.
     /// </summary>
     private Dictionary<MongdangSkin, ObscuredInt> _ActivatedMongdangSkinName = new Dictionary<MongdangSkin, ObscuredInt>();
     /// <summary>
     /// Highlight component of the Mongdang model currently shown; it is null until
     /// ChangeMongdangSkin first runs.
     /// </summary>
     private Highlight selectMongdangSkinHighlight;
     public Transform duckchunSkinObject;
     private GameObject[] _duckchunSkinObjects;
     private Dictionary<DuckchunSkin, ObscuredInt> _ActivatedDuckchunSkinName = new Dictionary<DuckchunSkin, ObscuredInt>();
     private Highlight selectDuckchunSkinHighlight;
 
     /// <summary>
     /// Parent of shadow models, one per Mongdang skin, which ChangeShadowSkin swaps in step with
     /// the Mongdang selection.
     /// </summary>
     public Transform shadowSkinObject;
     private GameObject[] _shadowSkinObjects;
 
     private Highlight selectShadowSkinHighlight;
 
     /// <summary>
     /// Display names indexed by MongdangSkin value; the suffixes _K, _J, _C and _U are the Korea,
     /// Japan, China and all-other-country tables used by OpenPurchasePopup.
     /// </summary>
     private readonly ObscuredString[] mongdangSkinName_K =
     {
         "몽당",
         "노팅엄몽당",
         "지우니"
     };
     private readonly ObscuredString[] duckchunSkinName_K =
     {
         "덕춘",
         "핑크덕춘"
     };

     private readonly ObscuredString[] mongdangSkinName_J =
     {
         "カーク",
         "ノッティンガムカーク",
         "ケシコ"
     };
     private readonly ObscuredString[] duckchunSkinName_J =
     {
         "タクアン",
         "ピンクタクアン"
     };

     private readonly ObscuredString[] mongdangSkinName_U =
     {
         "Mongdang",
         "NottinghamMongdang",
         "Jiwooni"
     };
     private readonly ObscuredString[] duckchunSkinName_U =
     {
         "Duckchun",
         "PinkDuckchun"
     };

     private readonly ObscuredString[] mongdangSkinName_C =
     {
         "萌当儿",
         "諾丁漢萌当儿",
         "Jiwooni"
     };
     private readonly ObscuredString[] duckchunSkinName_C =
     {
         "Duckchun",
         "PinkDuckchun"
     };

     /// <summary>
     /// Crystal cost per skin, indexed by enum value; the Default skin costs 0.
     /// </summary>
     private readonly ObscuredInt[] mongdangSkinPirce =
     {
         0,
         200,
         500
     };
     private readonly ObscuredInt[] duckchunSkinPirce =
     {
         0,
         200
     };

     /// <summary>
     /// Price shown by the most recent purchase popup; PurchaseSkin charges this amount, so it must
     /// be set by OpenPurchasePopup before the purchase is confirmed.
     /// </summary>
     private ObscuredInt price = 0;

     void Start()
     {
          // Models must be cached first, because SkinInit ends in ChangeMongdangSkin and
          // ChangeDuckchunSkin, which index these arrays.
          GetSkinModels();
          SkinInit();
     }

     private void SkinInit()
     {
          // Must run before InitCharacterSkin, which looks the saved skin up in the tables this
          // call fills.
          ActiveSkinList();
          InitCharacterSkin();
     }

     private void GetSkinModels()
     {
          // For each character, the model at child index i becomes the object for enum value i. A
          // parent with fewer children than Count makes GetChild throw.
          int skinCount = 0;

          skinCount = (int)MongdangSkin.Count;
          _mongdangSkinObjects = new GameObject[skinCount];
          for (int i = 0; i < skinCount; i++)
          {
               _mongdangSkinObjects[i] = mongdangSkinObject.GetChild(i).gameObject;
          }

          skinCount = (int)DuckchunSkin.Count;
          _duckchunSkinObjects = new GameObject[skinCount];
          for (int i = 0; i < skinCount; i++)
          {
               _duckchunSkinObjects[i] = duckchunSkinObject.GetChild(i).gameObject;
          }

          // The shadow set is sized by MongdangSkin.Count because ChangeShadowSkin indexes it with
          // the selected Mongdang skin.
          skinCount = (int)MongdangSkin.Count;
          _shadowSkinObjects = new GameObject[skinCount];
          for (int i = 0; i < skinCount; i++)
          {
               _shadowSkinObjects[i] = shadowSkinObject.GetChild(i).gameObject;
          }
     }

     private void ActiveSkinList()
     {
          // Cleared first because SkinInit runs again after every purchase, and Dictionary.Add
          // throws on a key that is already present.
          _ActivatedMongdangSkinName.Clear();

          // Walks every MongdangSkin value from Default up to, but not including, the Count
          // sentinel.
          for (MongdangSkin skinName = MongdangSkin.Default; skinName < MongdangSkin.Count; ++skinName)
          {
               int index = (int)skinName;

               // An entry of 1 in the inherited ownership list means owned. The button shows a
               // localized select label, and the skin is recorded as 1.
               if (_mongdangSkinList[skinName].Equals(1))
               {
                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                         case CountryCode.Korea:
                              _mongdangButtonTexts[index].text = "선택";
                              break;

                         case CountryCode.Japan:
                              _mongdangButtonTexts[index].text = "選択";
                              break;

                         case CountryCode.China:
                              _mongdangButtonTexts[index].text = "選擇";
                              break;

                         default:
                              _mongdangButtonTexts[index].text = "Select";
                              break;
                    }

                    _ActivatedMongdangSkinName.Add(skinName, 1);
               }
               else
               {
                    // Not owned: the button shows a localized purchase label, and the skin is
                    // recorded as 0, so SelectMongdangSkin routes it to the purchase popup.
                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                         case CountryCode.Korea:
                              _mongdangButtonTexts[index].text = "구매";
                              break;

                         case CountryCode.Japan:
                              _mongdangButtonTexts[index].text = "購入";
                              break;

                         case CountryCode.China:
                              _mongdangButtonTexts[index].text = "購買";
                              break;

                         default:
                              _mongdangButtonTexts[index].text = "Purchase";
                              break;
                    }

                    _ActivatedMongdangSkinName.Add(skinName, 0);
               }
          }

          _ActivatedDuckchunSkinName.Clear();

          // Same pass for Duckchun, using its own ownership list, buttons and table.
          for (DuckchunSkin skinName = DuckchunSkin.Default; skinName < DuckchunSkin.Count; ++skinName)
          {
               int index = (int)skinName;

               if (_duckchunSkinList[skinName].Equals(1))
               {
                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                         case CountryCode.Korea:
                              _duckchunButtonTexts[index].text = "선택";
                              break;

                         case CountryCode.Japan:
                              _duckchunButtonTexts[index].text = "選択";
                              break;

                         case CountryCode.China:
                              _duckchunButtonTexts[index].text = "選擇";
                              break;

                         default:
                              _duckchunButtonTexts[index].text = "Select";
                              break;
                    }

                    _ActivatedDuckchunSkinName.Add(skinName, 1);
               }
               else
               {
                    switch(Singleton<AppInfomation>.Instance.countryCode)
                    {
                         case CountryCode.Korea:
                              _duckchunButtonTexts[index].text = "구매";
                              break;

                         case CountryCode.Japan:
                              _duckchunButtonTexts[index].text = "購入";
                              break;

                         case CountryCode.China:
                              _duckchunButtonTexts[index].text = "購買";
                              break;

                         default:
                              _duckchunButtonTexts[index].text = "Purchase";
                              break;
                    }

                    _ActivatedDuckchunSkinName.Add(skinName, 0);
               }
          }
     }

     /// <summary>
     /// Restores the saved skin per character; if nothing is saved, the default skin is applied.
     /// </summary>
     private void InitCharacterSkin()
     {
          // Without a saved key, _selectedMongdangSkin keeps its current value and is applied as
          // it is. Enum.Parse throws if the saved string is not a MongdangSkin name.
          if (ObscuredPrefs.HasKey("MongdangSkin"))
          {
               ObscuredString name = ObscuredPrefs.GetString("MongdangSkin");
               MongdangSkin skinName = (MongdangSkin)System.Enum.Parse(typeof(MongdangSkin), name);

               if (_ActivatedMongdangSkinName[skinName].Equals(1))
               {
                    _selectedMongdangSkin = skinName;
               }
               else
               {
                    // A saved skin that is no longer owned falls back to Default, and the pref is
                    // overwritten so the next start also loads Default.
                    _selectedMongdangSkin = MongdangSkin.Default;
                    ObscuredPrefs.SetString("MongdangSkin", MongdangSkin.Default.ToString());
               }
          }
          // Runs whether or not a key was found, so a model is always activated and
          // selectMongdangSkinHighlight is set.
          ChangeMongdangSkin();

          // Same restore for Duckchun under the "DuckchunSkin" key.
          if (ObscuredPrefs.HasKey("DuckchunSkin"))
          {
               ObscuredString name = ObscuredPrefs.GetString("DuckchunSkin");
               DuckchunSkin skinName = (DuckchunSkin)System.Enum.Parse(typeof(DuckchunSkin), name);

               if (_ActivatedDuckchunSkinName[skinName].Equals(1))
               {
                    _selectedDuckchunSkin = skinName;
               }
               else
               {
                    _selectedDuckchunSkin = DuckchunSkin.Default;
                    ObscuredPrefs.SetString("DuckchunSkin", DuckchunSkin.Default.ToString());
               }
          }
          ChangeDuckchunSkin();
     }

     /// <summary>
     /// Called with an enum name as a string. IsDefined filters out names that are not in the enum,
     /// so Enum.Parse is not reached for them and nothing happens.
     /// </summary>
     public void SelectMongdangSkin(string name)
     {
          if (System.Enum.IsDefined(typeof(MongdangSkin), name))
          {
               MongdangSkin skinName = (MongdangSkin)System.Enum.Parse(typeof(MongdangSkin), name);

               // Owned: the skin is selected, saved and shown, and the return skips the purchase
               // popup. Example: "Default" is free, so after ActiveSkinList marks it owned it is
               // applied at once.
               if (_ActivatedMongdangSkinName[skinName].Equals(1))
               {
                    _selectedMongdangSkin = skinName;
                    ObscuredPrefs.SetString("MongdangSkin", skinName.ToString());
                    ChangeMongdangSkin();
                    return;
               }

               OpenPurchasePopup(skinName);
          }
     }

     /// <summary>
     /// Duckchun counterpart of SelectMongdangSkin, with the same IsDefined filter and
     /// owned-or-purchase branch.
     /// </summary>
     public void SelectDuckchunSkin(string name)
     {
          if (System.Enum.IsDefined(typeof(DuckchunSkin), name))
          {
               DuckchunSkin skinName = (DuckchunSkin)System.Enum.Parse(typeof(DuckchunSkin), name);

               if (_ActivatedDuckchunSkinName[skinName].Equals(1))
               {
                    _selectedDuckchunSkin = skinName;
                    ObscuredPrefs.SetString("DuckchunSkin", skinName.ToString());
                    ChangeDuckchunSkin();
                    return;
               }

               OpenPurchasePopup(skinName);
          }
     }

     /// <summary>
     /// Moves the highlight and visibility to the model for _selectedMongdangSkin. Example: with
     /// the selection at value 2, model 2 is activated and any active model 0 or 1 is hidden.
     /// </summary>
     private void ChangeMongdangSkin()
     {
          Debug.Log("ChangeMongdangSkin : " + _selectedMongdangSkin);

          // The rim on the previously highlighted model is switched off before the reference is
          // replaced; otherwise it would stay lit on a hidden model.
          if (selectMongdangSkinHighlight != null)
          {
               selectMongdangSkinHighlight.OffRimColor();
          }

          int changeIndex = (int)_selectedMongdangSkin;
          _mongdangSkinObjects[changeIndex].SetActive(true);
          selectMongdangSkinHighlight = _mongdangSkinObjects[changeIndex].GetComponent<Highlight>();
          for (int i = 0; i < (int)MongdangSkin.Count; i++)
          {
               if (i != changeIndex && _mongdangSkinObjects[i].activeSelf)
               {
                    _mongdangSkinObjects[i].SetActive(false);
               }
          }
          // The rim is relit only while the Mongdang side is current in _selectPurchaseSkinType.
          if (_selectPurchaseSkinType == SkinType.Mongdang)
          {
               selectMongdangSkinHighlight.OnRimColor();
          }
     }

     /// <summary>
     /// Duckchun counterpart: shows only the selected model and moves the highlight reference to
     /// it.
     /// </summary>
     private void ChangeDuckchunSkin()
     {
          Debug.Log("ChangeDuckchunSkin : " + _selectedDuckchunSkin);

          if (selectDuckchunSkinHighlight != null)
          {
               selectDuckchunSkinHighlight.OffRimColor();
          }

          int changeIndex = (int)_selectedDuckchunSkin;
          _duckchunSkinObjects[changeIndex].SetActive(true);
          selectDuckchunSkinHighlight = _duckchunSkinObjects[changeIndex].GetComponent<Highlight>();
          for (int i = 0; i < (int)DuckchunSkin.Count; i++)
          {
               if (i != changeIndex && _duckchunSkinObjects[i].activeSelf)
               {
                    _duckchunSkinObjects[i].SetActive(false);
               }
          }
          if (_selectPurchaseSkinType == SkinType.Duckchun)
          {
               selectDuckchunSkinHighlight.OnRimColor();
          }
     }

     /// <summary>
     /// Mirrors the Mongdang selection on the shadow models. The shadow highlight lights only while
     /// _selectPurchaseSkinType is Mongdang.
     /// </summary>
     private void ChangeShadowSkin()
     {
          if (selectShadowSkinHighlight != null)
          {
               selectShadowSkinHighlight.OffRimColor();
          }

          int changeIndex = (int)_selectedMongdangSkin;
          _shadowSkinObjects[changeIndex].SetActive(true);
          selectShadowSkinHighlight = _shadowSkinObjects[changeIndex].GetComponent<Highlight>();
          for (int i = 0; i < (int)MongdangSkin.Count; i++)
          {
               if (i != changeIndex && _shadowSkinObjects[i].activeSelf)
               {
                    _shadowSkinObjects[i].SetActive(false);
               }
          }
          if (_selectPurchaseSkinType == SkinType.Mongdang)
          {
               selectShadowSkinHighlight.OnRimColor();
          }
     }

     /// <summary>
     /// Shows one skin panel and hides the rest. An index equal to or above skinList.Length does
     /// nothing; a negative index makes the array access throw.
     /// </summary>
     public void OpenSkinList(int index)
     {
          if (skinList.Length > index)
          {
               for (int i = 0; i < skinList.Length; i++)
               {
                    skinList[i].SetActive(false);
               }

               skinList[index].SetActive(true);

               // The particle object is moved back to its parent's origin and toggled off then on,
               // so it is enabled again each time the tab opens.
               GameObject particle = skinList[index].transform.GetChild(1).GetChild(0).gameObject;
               particle.transform.localPosition = Vector3.zero;
               particle.SetActive(false);
               particle.SetActive(true);

               // Tab 0 is Mongdang and tab 1 is Duckchun; any other tab clears both rims and the
               // character texts. All branches need both highlights set, so SkinInit must have
               // run.
               switch (index)
               {
                    // Sets the current side, moves the rim from Duckchun to Mongdang and fills the
                    // shared IntroManager name and description texts for the country.
                    case 0:
                         _selectPurchaseSkinType = SkinType.Mongdang;

                         selectMongdangSkinHighlight.OnRimColor();
                         selectDuckchunSkinHighlight.OffRimColor();

                         switch(Singleton<AppInfomation>.Instance.countryCode)
                         {
                              case CountryCode.Korea:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "몽당";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "난쟁이 행성을 위해\n지우개를 찾으러간 소년";
                                   break;

                              case CountryCode.Japan:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "カーク";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "小人の星を救うために\n浮遊船で旅をする冒険家";
                                   break;

                              case CountryCode.China:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "萌当儿";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "A gnome adventurer who went to\nfind an eraser for a gnome planet";
                                   break;

                              default:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "Mongdang";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "A gnome adventurer who went to\nfind an eraser for a gnome planet";
                                   break;
                         }
                         break;

                    // Duckchun tab, the mirror of case 0.
                    case 1:
                         _selectPurchaseSkinType = SkinType.Duckchun;

                         selectDuckchunSkinHighlight.OnRimColor();
                         selectMongdangSkinHighlight.OffRimColor();

                         switch(Singleton<AppInfomation>.Instance.countryCode)
                         {
                              case CountryCode.Korea:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "덕춘";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "다른 차원에서 휘말려\n들어온 거대한 새";
                                   break;

                              case CountryCode.Japan:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "タクアン";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "別の次元から\n迷い込んだ大きな鳥";
                                   break;

                              case CountryCode.China:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "Duckchun";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "A giant bird from\nanother dimension";
                                   break;

                              default:
                                   Singleton<IntroManager>.Instance.satelliteCharacterText.text = "Duckchun";
                                   Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = "A giant bird from\nanother dimension";
                                   break;
                         }
                         break;

                    default:
                         selectMongdangSkinHighlight.OffRimColor();
                         selectDuckchunSkinHighlight.OffRimColor();

                         Singleton<IntroManager>.Instance.satelliteCharacterText.text = string.Empty;
                         Singleton<IntroManager>.Instance.satelliteCharacterInfoText.text = string.Empty;
                         break;
               }
          }
     }

     /// <summary>
     /// Switches both character rims off; both highlight references must already be set.
     /// </summary>
     private void RimOff()
     {
          selectMongdangSkinHighlight.OffRimColor();
          selectDuckchunSkinHighlight.OffRimColor();
     }

     /// <summary>
     /// Hides the purchase popup only if it is active, so calling this while the popup is closed
     /// has no effect.
     /// </summary>
     public void ClosePurchasePopup()
     {
          if (Singleton<IntroManager>.Instance.skinPurchasePopup.activeSelf)
          {
               Singleton<IntroManager>.Instance.skinPurchasePopup.SetActive(false);
          }
     }

     /// <summary>
     /// Prepares the popup for a Mongdang skin by recording the character, the skin and its price,
     /// which PurchaseSkin needs. Example: the skin with value 1 costs 200, and the price line
     /// becomes "&lt;sprite=0&gt;X 200" plus a localized suffix.
     /// </summary>
     private void OpenPurchasePopup(MongdangSkin skin)
     {
          int index = (int)skin;

          _selectPurchaseSkinType = SkinType.Mongdang;
          _selectPurchaseMongdangSkin = skin;
          price = mongdangSkinPirce[index];

          // The question text takes the skin name from the table for the device's country code;
          // China and the default case use an English sentence.
          switch(Singleton<AppInfomation>.Instance.countryCode)
          {
               case CountryCode.Korea:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = mongdangSkinName_K[index] + "를 구매하시겠습니까?";
                    break;

               case CountryCode.Japan:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = mongdangSkinName_J[index] + "を購入しますか?";
                    break;

               case CountryCode.China:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = "Do you want to purchase " + mongdangSkinName_C[index] + "?";
                    break;

               default:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = "Do you want to purchase " + mongdangSkinName_U[index] + "?";
                    break;
          }

          switch(Singleton<AppInfomation>.Instance.countryCode)
          {
               case CountryCode.Korea:
                    // <sprite=0> is a TextMeshPro inline sprite tag placed in front of the amount.
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " 소모";
                    break;

               case CountryCode.Japan:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " 個消耗";
                    break;

               case CountryCode.China:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " Use";
                    break;

               default:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " Use";
                    break;
          }

          Singleton<IntroManager>.Instance.skinPurchasePopup.SetActive(true);
     }

     /// <summary>
     /// Duckchun counterpart, using the two-entry Duckchun name and price tables.
     /// </summary>
     private void OpenPurchasePopup(DuckchunSkin skin)
     {
          int index = (int)skin;

          _selectPurchaseSkinType = SkinType.Duckchun;
          _selectPurchaseDuckchunSkin = skin;
          price = duckchunSkinPirce[index];

          switch(Singleton<AppInfomation>.Instance.countryCode)
          {
               case CountryCode.Korea:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = duckchunSkinName_K[index] + "를 구매하시겠습니까?";
                    break;

               case CountryCode.Japan:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = duckchunSkinName_J[index] + "を購入しますか?";
                    break;

               case CountryCode.China:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = "Do you want to purchase " + duckchunSkinName_C[index] + "?";
                    break;

               default:
                    Singleton<IntroManager>.Instance.skinPurchaseInfoText.text = "Do you want to purchase " + duckchunSkinName_U[index] + "?";
                    break;
          }

          switch(Singleton<AppInfomation>.Instance.countryCode)
          {
               case CountryCode.Korea:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " 소모";
                    break;

               case CountryCode.Japan:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " 個消耗";
                    break;

               case CountryCode.China:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " Use";
                    break;

               default:
                    Singleton<IntroManager>.Instance.skinPurchasePirceText.text = "<sprite=0>X " + price + " Use";
                    break;
          }

          Singleton<IntroManager>.Instance.skinPurchasePopup.SetActive(true);
     }

     /// <summary>
     /// Runs when the purchase is confirmed. The popup closes first, and the charge uses the price
     /// set by the last OpenPurchasePopup call.
     /// </summary>
     public void PurchaseSkin()
     {
          Singleton<IntroManager>.Instance.skinPurchasePopup.SetActive(false);

          // Example: with 150 crystals and a price of 200 the check fails and the
          // not-enough-crystal popup opens; with exactly 200 it passes.
          if (Singleton<User>.Instance.GetUserCrystal() >= price)
          {
               switch (_selectPurchaseSkinType)
               {
                    case SkinType.Mongdang:
                         // Marks the skin as owned in the inherited list; the new skin is not
                         // selected.
                         _mongdangSkinList[_selectPurchaseMongdangSkin] = 1;
                         break;

                    case SkinType.Duckchun:
                         _duckchunSkinList[_selectPurchaseDuckchunSkin] = 1;
                         break;
               }

               // A negative amount is passed so that the crystal change is a deduction. The skin
               // info is then sent, and SkinInit rebuilds the button labels and ownership tables
               // from the updated lists.
               Singleton<ServerInterface_Secure>.Instance.ChangeCrystal(-price, 0);
               Singleton<ServerInterface_Secure>.Instance.SetSkinInfo();
               SkinInit();
          }
          else
          {
               Singleton<IntroManager>.Instance.OpenPopUp(PopUpKind.CrystalNotEnough);
               return;
          }
     }
}
