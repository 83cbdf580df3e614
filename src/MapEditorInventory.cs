/*
 * Keeps the map editor's quick-bar slots for characters, blocks and triggers in step with the
 * inventory panels and with saved preferences. Start caches the child UI components of every slot
 * and inventory cell, then rebuilds each slot list from the ';'-separated strings under the
 * EquipInfoCharacter, EquipInfoBlock and EquipInfoTrigger keys in ObscuredPrefs. Clicking an
 * inventory cell toggles that item in or out of the first free slot. Clicking a slot either
 * unequips it, when its inventory panel is open, or hands its item id to MapEditor for placement.
 * Every change rewrites the matching preference string, and a value of -1 marks an empty slot
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

public class MapEditorInventory : Singleton<MapEditorInventory>
{
	/// <summary>
	/// Slot counts per category. They size every per-slot array below, and they set how many
	/// ';'-separated entries are read back from and written to preferences.
	/// </summary>
	private const int EquipMaxCharacter = 1;
    private const int EquipMaxBlock = 4;
    private const int EquipMaxTrigger = 6;
	public Transform characterInventory;
    public Transform blockInventory;
    public Transform triggerInventory;
    /// <summary>
    /// Sprites indexed by item id. An equipped id is used directly as the index, so each array
    /// needs an entry for every id below the matching MapInfo maximum.
    /// </summary>
    public Sprite[] characterSprite;
    public Sprite[] blockSprite;
    public Sprite[] triggerSprite;
    /// <summary>
    /// Inventory cells indexed by item id. ComponentSetting reads child 0 as the background image
    /// and child 3 as the cost text, and expects at least MapInfo.CharacterMax, BlockMax or
    /// TriggerMax entries.
    /// </summary>
    public GameObject[] characterList;
    public GameObject[] blockList;
    public GameObject[] triggerList;
    /// <summary>
    /// Quick-bar slot objects. ComponentSetting reads child 1 as the item image, child 3 as the
    /// cost text and child 4 as the selection marker, so each array needs at least its EquipMax
    /// count of entries.
    /// </summary>
    public GameObject[] equipListCharacter = new GameObject[EquipMaxCharacter];
    public GameObject[] equipListBlock = new GameObject[EquipMaxBlock];
    public GameObject[] equipListTrigger = new GameObject[EquipMaxTrigger];
    
    // equip list 의 이미지와 텍스트
    private Image[] equipImageListCharacter = new Image[EquipMaxCharacter];
    private Image[] equipImageListBlock = new Image[EquipMaxBlock];
    private Image[] equipImageListTrigger = new Image[EquipMaxTrigger];
    /// <summary>
    /// Selection markers, one per slot, shown by the EquipShowSelect methods on the slot whose item
    /// was last handed to MapEditor.
    /// </summary>
    private Image[] equipSelectImageListCharacter = new Image[EquipMaxCharacter];
    private Image[] equipSelectImageListBlock = new Image[EquipMaxBlock];
    private Image[] equipSelectImageListTrigger = new Image[EquipMaxTrigger];
    /// <summary>
    /// Cost labels under each slot. They are emptied and hidden whenever their slot is empty.
    /// </summary>
    private TextMeshProUGUI[] equipCostTextListCharacter = new TextMeshProUGUI[EquipMaxCharacter];
    private TextMeshProUGUI[] equipCostTextListBlock = new TextMeshProUGUI[EquipMaxBlock];
    private TextMeshProUGUI[] equipCostTextListTrigger = new TextMeshProUGUI[EquipMaxTrigger];
    
    /// <summary>
    /// Opaque white marks an inventory cell whose item is equipped, paired with black cost text.
    /// Fully transparent black clears that mark, paired with white cost text.
    /// </summary>
    private static Color BackGroundSelect = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    private static Color BackGroundAlpha = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Item id held by each slot, with -1 meaning empty. The initial -1 values are overwritten by
    /// InventroyInit, which resets every slot whose saved entry is missing, unparsable or out of
    /// range.
    /// </summary>
    private ObscuredInt[] inventoryEquipInfoCharacter = new ObscuredInt[EquipMaxCharacter] { -1 };
    private ObscuredInt[] inventoryEquipInfoBlock = new ObscuredInt[EquipMaxBlock] { -1, -1, -1, -1 };
    private ObscuredInt[] inventoryEquipInfoTrigger = new ObscuredInt[EquipMaxTrigger] { -1, -1, -1, -1, -1, -1 };
    
    // 배경 이미지
    private Image[] characterBackGroundImageList = new Image[MapInfo.CharacterMax];
    private Image[] blockBackGroundImageList = new Image[MapInfo.BlockMax];
    private Image[] triggerBackGroundImageList = new Image[MapInfo.TriggerMax];
    
    // equip cost
    private TextMeshProUGUI[] characterCostTextList = new TextMeshProUGUI[MapInfo.CharacterMax];
    private TextMeshProUGUI[] blockCostTextList = new TextMeshProUGUI[MapInfo.BlockMax];
    private TextMeshProUGUI[] triggerCostTextList = new TextMeshProUGUI[MapInfo.TriggerMax];
    
    /// <summary>
    /// Shared builder. It is replaced with a new instance on every save, so it holds no state
    /// between calls.
    /// </summary>
    private StringBuilder sb;
    
    /// <summary>
    /// ComponentSetting must run first, because InventroyInit writes through the cached Image and
    /// text references it fills.
    /// </summary>
    private void Start()
	{
		ComponentSetting();
		InventroyInit();
    }
    
    /// <summary>
    /// Resolves components by fixed child position instead of by name. Reordering the children of a
    /// slot or cell prefab breaks these lookups or picks up the wrong component.
    /// </summary>
    private void ComponentSetting()
    {
        for (int i = 0; i < EquipMaxCharacter; i++)
        {
            // Child 1 is the item image, child 3 the cost text and child 4 the selection marker.
            // Children 0 and 2 are not used for slots.
            equipImageListCharacter[i] = equipListCharacter[i].transform.GetChild(1).GetComponent<Image>();
            equipCostTextListCharacter[i] = equipListCharacter[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>();
            equipSelectImageListCharacter[i] = equipListCharacter[i].transform.GetChild(4).GetComponent<Image>();
        }

        for (int i = 0; i < EquipMaxBlock; i++)
        {
            equipImageListBlock[i] = equipListBlock[i].transform.GetChild(1).GetComponent<Image>();
            equipCostTextListBlock[i] = equipListBlock[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>();
            equipSelectImageListBlock[i] = equipListBlock[i].transform.GetChild(4).GetComponent<Image>();
        }

        for (int i = 0; i < EquipMaxTrigger; i++)
        {
            equipImageListTrigger[i] = equipListTrigger[i].transform.GetChild(1).GetComponent<Image>();
            equipCostTextListTrigger[i] = equipListTrigger[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>();
            equipSelectImageListTrigger[i] = equipListTrigger[i].transform.GetChild(4).GetComponent<Image>();
        }

        for (int i = 0; i < MapInfo.CharacterMax; i++)
        {
            // Inventory cells use child 0 as the background that turns white when the item is
            // equipped, and child 3 as the cost text whose colour flips with it.
            characterBackGroundImageList[i] = characterList[i].transform.GetChild(0).GetComponent<Image>();
            characterCostTextList[i] = characterList[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>();
        }

        for (int i = 0; i < MapInfo.BlockMax; i++)
        {
            blockBackGroundImageList[i] = blockList[i].transform.GetChild(0).GetComponent<Image>();
            blockCostTextList[i] = blockList[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>();
        }

        for (int i = 0; i < MapInfo.TriggerMax; i++)
        {
            triggerBackGroundImageList[i] = triggerList[i].transform.GetChild(0).GetComponent<Image>();
            triggerCostTextList[i] = triggerList[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>();
        }
    }
	
	/// <summary>
	/// Rebuilds the three slot lists from saved strings in the same way for each category. A
	/// missing key clears every slot. Otherwise each entry is parsed and shown, or cleared if it is
	/// -1, unparsable or not below the category maximum.
	/// </summary>
	private void InventroyInit()
    {
		// With no saved key, every slot is reset to -1 and its image and cost are hidden.
		if (ObscuredPrefs.HasKey("EquipInfoCharacter"))
        {
            // The saved form is one integer per slot joined by ';'. For example, "-1" here, or
            // "2;-1;0;-1" for blocks.
            string[] strEquipInfo = ObscuredPrefs.GetString("EquipInfoCharacter").Split(new char[] { ';' });
            
            for (int i = 0; i < EquipMaxCharacter; i++)
            {
                // A string with fewer entries than slots throws IndexOutOfRange, and a non-numeric
                // or empty entry throws FormatException. Both land in the catch and leave that
                // slot empty, so a short or damaged string only clears the affected slots.
                try
                {
                    inventoryEquipInfoCharacter[i] = Convert.ToInt32(strEquipInfo[i]);
                }
                catch
                {
                    inventoryEquipInfoCharacter[i] = (ObscuredInt)(-1);
                }

                // -1 is the empty marker, so only real ids get a sprite and a cost.
                if (inventoryEquipInfoCharacter[i] != (ObscuredInt)(-1))
                {
                    // Ids at or above the category maximum would index past the sprite and cost
                    // arrays, so they are reset to -1 and shown as empty instead.
                    if (inventoryEquipInfoCharacter[i] < MapInfo.CharacterMax)
                    {
                        equipImageListCharacter[i].sprite = characterSprite[inventoryEquipInfoCharacter[i]];
                        equipImageListCharacter[i].gameObject.SetActive(true);
                        // Character cost is looked up per id in MapInfo.characterCost.
                        equipCostTextListCharacter[i].text = MapInfo.Instance.characterCost[inventoryEquipInfoCharacter[i]].ToString();
                        equipCostTextListCharacter[i].gameObject.SetActive(true);

                        // Scans the inventory cells for the one matching the equipped id and marks
                        // it with a white background and black cost text. The effect is the same
                        // as indexing the cell directly.
                        for (int j = 0; j < MapInfo.CharacterMax; j++)
                        {
                            if (j == inventoryEquipInfoCharacter[i])
                            {
                                characterBackGroundImageList[j].color = BackGroundSelect;
                                characterCostTextList[j].color = Color.black;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Out-of-range ids are cleared in memory only. The stored string is not
                        // rewritten here, so the next save from a click replaces it.
                        inventoryEquipInfoCharacter[i] = (ObscuredInt)(-1);
                        equipImageListCharacter[i].gameObject.SetActive(false);
                        equipCostTextListCharacter[i].text = string.Empty;
                        equipCostTextListCharacter[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    // A slot saved as -1, or reset by the catch, is hidden and its cost text
                    // emptied.
                    equipImageListCharacter[i].gameObject.SetActive(false);
                    equipCostTextListCharacter[i].text = string.Empty;
                    equipCostTextListCharacter[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Same reset as an empty entry, applied to all character slots when nothing has been
            // saved yet.
            for (int i = 0; i < EquipMaxCharacter; i++)
            {
                inventoryEquipInfoCharacter[i] = (ObscuredInt)(-1);
                equipImageListCharacter[i].gameObject.SetActive(false);
                equipCostTextListCharacter[i].text = string.Empty;
                equipCostTextListCharacter[i].gameObject.SetActive(false);
            }
        }

        // Same parsing and display as the character block above, applied to the four block slots
        // and the EquipInfoBlock key.
        if (ObscuredPrefs.HasKey("EquipInfoBlock"))
        {
            string[] strEquipInfo = ObscuredPrefs.GetString("EquipInfoBlock").Split(new char[] { ';' });
            
            for (int i = 0; i < EquipMaxBlock; i++)
            {
                try
                {
                    inventoryEquipInfoBlock[i] = Convert.ToInt32(strEquipInfo[i]);
                }
                catch
                {
                    inventoryEquipInfoBlock[i] = (ObscuredInt)(-1);
                }

                if (inventoryEquipInfoBlock[i] != (ObscuredInt)(-1))
                {
                    if (inventoryEquipInfoBlock[i] < MapInfo.BlockMax)
                    {
                        equipImageListBlock[i].sprite = blockSprite[inventoryEquipInfoBlock[i]];
                        equipImageListBlock[i].gameObject.SetActive(true);
                        // Block slots display MapInfo.blockCost as a single value, with no per-id
                        // index, so every equipped block shows the same cost.
                        equipCostTextListBlock[i].text = MapInfo.Instance.blockCost.ToString();
                        equipCostTextListBlock[i].gameObject.SetActive(true);

                        for (int j = 0; j < MapInfo.BlockMax; j++)
                        {
                            if (j == inventoryEquipInfoBlock[i])
                            {
                                blockBackGroundImageList[j].color = BackGroundSelect;
                                blockCostTextList[j].color = Color.black;
                                break;
                            }
                        }
                    }
                    else
                    {
                        inventoryEquipInfoBlock[i] = (ObscuredInt)(-1);
                        equipImageListBlock[i].gameObject.SetActive(false);
                        equipCostTextListBlock[i].text = string.Empty;
                        equipCostTextListBlock[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    equipImageListBlock[i].gameObject.SetActive(false);
                    equipCostTextListBlock[i].text = string.Empty;
                    equipCostTextListBlock[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < EquipMaxBlock; i++)
            {
                inventoryEquipInfoBlock[i] = (ObscuredInt)(-1);
                equipImageListBlock[i].gameObject.SetActive(false);
                equipCostTextListBlock[i].text = string.Empty;
                equipCostTextListBlock[i].gameObject.SetActive(false);
            }
        }

        // Same parsing and display again, for the six trigger slots and the EquipInfoTrigger key,
        // with costs taken per id from MapInfo.triggerCost.
        if (ObscuredPrefs.HasKey("EquipInfoTrigger"))
        {
            string[] strEquipInfo = ObscuredPrefs.GetString("EquipInfoTrigger").Split(new char[] { ';' });
            
            for (int i = 0; i < EquipMaxTrigger; i++)
            {
                try
                {
                    inventoryEquipInfoTrigger[i] = Convert.ToInt32(strEquipInfo[i]);
                }
                catch
                {
                    inventoryEquipInfoTrigger[i] = (ObscuredInt)(-1);
                }

                if (inventoryEquipInfoTrigger[i] != (ObscuredInt)(-1))
                {
                    if (inventoryEquipInfoTrigger[i] < MapInfo.TriggerMax)
                    {
                        equipImageListTrigger[i].sprite = triggerSprite[inventoryEquipInfoTrigger[i]];
                        equipImageListTrigger[i].gameObject.SetActive(true);
                        equipCostTextListTrigger[i].text = MapInfo.Instance.triggerCost[inventoryEquipInfoTrigger[i]].ToString();
                        equipCostTextListTrigger[i].gameObject.SetActive(true);

                        for (int j = 0; j < MapInfo.TriggerMax; j++)
                        {
                            if (j == inventoryEquipInfoTrigger[i])
                            {
                                triggerBackGroundImageList[j].color = BackGroundSelect;
                                triggerCostTextList[j].color = Color.black;
                                break;
                            }
                        }
                    }
                    else
                    {
                        inventoryEquipInfoTrigger[i] = (ObscuredInt)(-1);
                        equipImageListTrigger[i].gameObject.SetActive(false);
                        equipCostTextListTrigger[i].text = string.Empty;
                        equipCostTextListTrigger[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    equipImageListTrigger[i].gameObject.SetActive(false);
                    equipCostTextListTrigger[i].text = string.Empty;
                    equipCostTextListTrigger[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < EquipMaxTrigger; i++)
            {
                inventoryEquipInfoTrigger[i] = (ObscuredInt)(-1);
                equipImageListTrigger[i].gameObject.SetActive(false);
                equipCostTextListTrigger[i].text = string.Empty;
                equipCostTextListTrigger[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Turning each cell off and on again makes Unity run OnDisable and then OnEnable on the
    /// components of those cells. No slot or preference state changes here.
    /// </summary>
    public void InitializeCharacterList()
    {
        for (int i = 0; i < characterList.Length; i++)
        {
            characterList[i].SetActive(false);
            characterList[i].SetActive(true);
        }
    }
    
    /// <summary>
    /// Same off-then-on cycle for the block inventory cells.
    /// </summary>
    public void InitializeBlockList()
    {
        for (int i = 0; i < blockList.Length; i++)
        {
            blockList[i].SetActive(false);
            blockList[i].SetActive(true);
        }
    }
    
    /// <summary>
    /// Same off-then-on cycle for the trigger inventory cells.
    /// </summary>
    public void InitializeTriggerList()
    {
        for (int i = 0; i < triggerList.Length; i++)
        {
            triggerList[i].SetActive(false);
            triggerList[i].SetActive(true);
        }

    }
    
    // Inventory 장착 아이템 누르면 등록 해제되는 함수들
    public void ClickItemCharacter(int i)
    {
        // ClickItemCharacter toggles item i. If any slot already holds i, that slot is emptied and
        // saved and the method returns. Otherwise i goes into the first empty slot, or a "slots
        // full" notice is shown when none is free.
        for (int j = 0; j < EquipMaxCharacter; j++)
        {
            if (inventoryEquipInfoCharacter[j] == i)
            {
                try
                {
                    // Any exception from playing the sound is swallowed, so the unequip below
                    // still happens.
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOff);
                }
                catch
                {
    
                }
                // The old id is copied before the slot is cleared, because it is still needed to
                // find and unmark its inventory cell.
                int temp = inventoryEquipInfoCharacter[j];
                inventoryEquipInfoCharacter[j] = (ObscuredInt)(-1);
                equipImageListCharacter[j].sprite = null;
                equipImageListCharacter[j].gameObject.SetActive(false);
                equipCostTextListCharacter[j].text = string.Empty;
                equipCostTextListCharacter[j].gameObject.SetActive(false);

                // The guard keeps an id that is not below CharacterMax from indexing past the
                // background and cost arrays.
                if (temp < MapInfo.CharacterMax)
                {
                    for (int k = 0; k < MapInfo.CharacterMax; k++)
                    {
                        if (k == temp)
                        {
                            characterBackGroundImageList[k].color = BackGroundAlpha;
                            characterCostTextList[k].color = Color.white;
                            break;
                        }
                    }
                }
                
                // Writes every slot value followed by ';', then drops the last separator. Slots 2,
                // -1, 0, -1 build "2;-1;0;-1;", which is saved as "2;-1;0;-1", the layout
                // InventroyInit splits.
                sb = new StringBuilder();
                for (int k = 0; k < EquipMaxCharacter; k++)
                {
                    sb.Append(inventoryEquipInfoCharacter[k]);
                    sb.Append(';');
                }
                sb = sb.Remove(sb.Length - 1, 1);
                ObscuredPrefs.SetString("EquipInfoCharacter", sb.ToString());
                
                // Returning here keeps an unequip click from falling through into the equip path
                // and re-adding the same item.
                return;
            }
        }

        // Counts occupied slots passed over before an empty one is found. It equals the slot count
        // only when every slot is full.
        int sameImageCount = 0;
        
        // For an id that is not below CharacterMax, the loop is skipped and the count stays 0. No
        // notice appears, and the unchanged list is saved again below.
        if (i < MapInfo.CharacterMax)
        {
            for (int j = 0; j < EquipMaxCharacter; j++)
            {
                if (inventoryEquipInfoCharacter[j] == -1)
                {
                    try
                    {
                        Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOn);
                    }
                    catch
                    {
    
                    }
                    // Fills the first empty slot with i. Its sprite and cost come from the arrays
                    // indexed by i, which the range check above keeps in bounds.
                    inventoryEquipInfoCharacter[j] = i;
                    equipImageListCharacter[j].sprite = characterSprite[i];
                    equipImageListCharacter[j].gameObject.SetActive(true);
                    equipCostTextListCharacter[j].text = MapInfo.Instance.characterCost[i].ToString();
                    equipCostTextListCharacter[j].gameObject.SetActive(true);
                    
                    for (int k = 0; k < MapInfo.CharacterMax; k++)
                    {
                        if (k == i)
                        {
                            characterBackGroundImageList[k].color = BackGroundSelect;
                            characterCostTextList[k].color = Color.black;
                            break;
                        }
                    }
                    // Stopping at the first empty slot means only one slot receives the item, and
                    // the count stays below EquipMaxCharacter.
                    break;
                }
                
                sameImageCount++;
            }
        }

        // With the one character slot taken by a different item, the count reaches 1 ==
        // EquipMaxCharacter and the notice is shown. Nothing is saved, because nothing changed.
        if (sameImageCount == EquipMaxCharacter)
        {
            // Picks the notice text by country code, with English as the default for any other
            // code.
            switch (AppInfomation.Instance.countryCode)
            {
                case CountryCode.Korea:
                    Singleton<MapEditor>.Instance.noticeText.text = "등록창에 빈자리가 없습니다.";
                    break;
                case CountryCode.Japan:
                    Singleton<MapEditor>.Instance.noticeText.text = "マップのスロットに空きがありません.";
                    break;
                case CountryCode.China:
                    Singleton<MapEditor>.Instance.noticeText.text = "插槽都滿了.";
                    break;
                default:
                    Singleton<MapEditor>.Instance.noticeText.text = "Slots are full.";
                    break;
            }
            
            // Stopping the named coroutine first lets a repeated click restart the notice instead
            // of running a second copy alongside the first.
            Singleton<MapEditor>.Instance.StopCoroutine("ShowNotice");
            Singleton<MapEditor>.Instance.StartCoroutine("ShowNotice");
        }
        else
        {
            // Saves after a successful equip, using the same ';' joining as the unequip path.
            sb = new StringBuilder();
            for (int j = 0; j < EquipMaxCharacter; j++)
            {
                sb.Append(inventoryEquipInfoCharacter[j]);
                sb.Append(';');
            }
            sb = sb.Remove(sb.Length - 1, 1);
            ObscuredPrefs.SetString("EquipInfoCharacter", sb.ToString());
        }
    }
    
    /// <summary>
    /// Same toggle as ClickItemCharacter, for the four block slots. For example, with slots 1, 3,
    /// -1, -1, a click on 2 passes two full slots, so the count is 2, then fills slot 2 and saves
    /// "1;3;2;-1". A click on 3 instead empties slot 1 and saves "1;-1;-1;-1".
    /// </summary>
    public void ClickItemBlock(int i)
    {
        for (int j = 0; j < EquipMaxBlock; j++)
        {
            if (inventoryEquipInfoBlock[j] == i)
            {
                try
                {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOff);
                }
                catch
                {
    
                }
                int temp = inventoryEquipInfoBlock[j];
                inventoryEquipInfoBlock[j] = (ObscuredInt)(-1);
                equipImageListBlock[j].sprite = null;
                equipImageListBlock[j].gameObject.SetActive(false);
                equipCostTextListBlock[j].text = string.Empty;
                equipCostTextListBlock[j].gameObject.SetActive(false);

                if (temp < MapInfo.BlockMax)
                {
                    for (int k = 0; k < MapInfo.BlockMax; k++)
                    {
                        if (k == temp)
                        {
                            blockBackGroundImageList[k].color = BackGroundAlpha;
                            blockCostTextList[k].color = Color.white;
                            break;
                        }
                    }
                }
                
                sb = new StringBuilder();
                for (int k = 0; k < EquipMaxBlock; k++)
                {
                    sb.Append(inventoryEquipInfoBlock[k]);
                    sb.Append(';');
                }
                sb = sb.Remove(sb.Length - 1, 1);
                ObscuredPrefs.SetString("EquipInfoBlock", sb.ToString());
                
                return;
            }
        }
        
        // Reaches 4 only when all four block slots hold other items, and that triggers the
        // full-slots notice.
        int sameImageCount = 0;
        
        if (i < MapInfo.BlockMax)
        {
            for (int j = 0; j < EquipMaxBlock; j++)
            {
                if (inventoryEquipInfoBlock[j] == -1)
                {
                    try
                    {
                        Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOn);
                    }
                    catch
                    {
    
                    }
                    inventoryEquipInfoBlock[j] = i;
                    equipImageListBlock[j].sprite = blockSprite[i];
                    equipImageListBlock[j].gameObject.SetActive(true);
                    // Equipping a block shows the single MapInfo.blockCost, which matches what
                    // InventroyInit displays.
                    equipCostTextListBlock[j].text = MapInfo.Instance.blockCost.ToString();
                    equipCostTextListBlock[j].gameObject.SetActive(true);
                    
                    for (int k = 0; k < MapInfo.BlockMax; k++)
                    {
                        if (k == i)
                        {
                            blockBackGroundImageList[k].color = BackGroundSelect;
                            blockCostTextList[k].color = Color.black;
                            break;
                        }
                    }
                    
                    break;
                }
                
                sameImageCount++;
            }
        }

        // No save on the full path, because the slot list did not change.
        if (sameImageCount == EquipMaxBlock)
        {
            switch (AppInfomation.Instance.countryCode)
            {
                case CountryCode.Korea:
                    Singleton<MapEditor>.Instance.noticeText.text = "등록창에 빈자리가 없습니다.";
                    break;
                case CountryCode.Japan:
                    Singleton<MapEditor>.Instance.noticeText.text = "マップのスロットに空きがありません.";
                    break;
                case CountryCode.China:
                    Singleton<MapEditor>.Instance.noticeText.text = "插槽都滿了.";
                    break;
                default:
                    Singleton<MapEditor>.Instance.noticeText.text = "Slots are full.";
                    break;
            }
            
            Singleton<MapEditor>.Instance.StopCoroutine("ShowNotice");
            Singleton<MapEditor>.Instance.StartCoroutine("ShowNotice");
        }
        else
        {
            sb = new StringBuilder();
            for (int j = 0; j < EquipMaxBlock; j++)
            {
                sb.Append(inventoryEquipInfoBlock[j]);
                sb.Append(';');
            }
            sb = sb.Remove(sb.Length - 1, 1);
            ObscuredPrefs.SetString("EquipInfoBlock", sb.ToString());
        }
    }
    
    /// <summary>
    /// Same toggle for the six trigger slots. Costs are read per id from MapInfo.triggerCost, and
    /// the result is saved under EquipInfoTrigger.
    /// </summary>
    public void ClickItemTrigger(int i)
    {
        for (int j = 0; j < EquipMaxTrigger; j++)
        {
            if (inventoryEquipInfoTrigger[j] == i)
            {
                try
                {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOff);
                }
                catch
                {

                }
                int temp = inventoryEquipInfoTrigger[j];
                inventoryEquipInfoTrigger[j] = (ObscuredInt)(-1);
                equipImageListTrigger[j].sprite = null;
                equipImageListTrigger[j].gameObject.SetActive(false);
                equipCostTextListTrigger[j].text = string.Empty;
                equipCostTextListTrigger[j].gameObject.SetActive(false);

                if (temp < MapInfo.TriggerMax)
                {
                    for (int k = 0; k < MapInfo.TriggerMax; k++)
                    {
                        if (k == temp)
                        {
                            triggerBackGroundImageList[k].color = BackGroundAlpha;
                            triggerCostTextList[k].color = Color.white;
                            break;
                        }
                    }
                }
                
                sb = new StringBuilder();
                for (int k = 0; k < EquipMaxTrigger; k++)
                {
                    sb.Append(inventoryEquipInfoTrigger[k]);
                    sb.Append(';');
                }
                sb = sb.Remove(sb.Length - 1, 1);
                ObscuredPrefs.SetString("EquipInfoTrigger", sb.ToString());
                
                return;
            }
        }
        
        // Counts occupied trigger slots before the first empty one, and reaches 6 only when every
        // slot is taken.
        int sameImageCount = 0;
        
        if (i < MapInfo.TriggerMax)
        {
            for (int j = 0; j < EquipMaxTrigger; j++)
            {
                if (inventoryEquipInfoTrigger[j] == -1)
                {
                    try
                    {
                        Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOn);
                    }
                    catch
                    {

                    }
                    inventoryEquipInfoTrigger[j] = i;
                    equipImageListTrigger[j].sprite = triggerSprite[i];
                    equipImageListTrigger[j].gameObject.SetActive(true);
                    equipCostTextListTrigger[j].text = MapInfo.Instance.triggerCost[i].ToString();
                    equipCostTextListTrigger[j].gameObject.SetActive(true);
                    
                    for (int k = 0; k < MapInfo.TriggerMax; k++)
                    {
                        if (k == i)
                        {
                            triggerBackGroundImageList[k].color = BackGroundSelect;
                            triggerCostTextList[k].color = Color.black;
                            break;
                        }
                    }
                    
                    break;
                }
                
                sameImageCount++;  
            }
        }

        // The notice and coroutine restart match the character and block versions.
        if (sameImageCount == EquipMaxTrigger)
        {
            switch (AppInfomation.Instance.countryCode)
            {
                case CountryCode.Korea:
                    Singleton<MapEditor>.Instance.noticeText.text = "등록창에 빈자리가 없습니다.";
                    break;
                case CountryCode.Japan:
                    Singleton<MapEditor>.Instance.noticeText.text = "マップのスロットに空きがありません.";
                    break;
                case CountryCode.China:
                    Singleton<MapEditor>.Instance.noticeText.text = "插槽都滿了.";
                    break;
                default:
                    Singleton<MapEditor>.Instance.noticeText.text = "Slots are full.";
                    break;
            }
            
            Singleton<MapEditor>.Instance.StopCoroutine("ShowNotice");
            Singleton<MapEditor>.Instance.StartCoroutine("ShowNotice");
        }
        else
        {
            sb = new StringBuilder();
            for (int j = 0; j < EquipMaxTrigger; j++)
            {
                sb.Append(inventoryEquipInfoTrigger[j]);
                sb.Append(';');
            }
            sb = sb.Remove(sb.Length - 1, 1);
            ObscuredPrefs.SetString("EquipInfoTrigger", sb.ToString());
        }
    }

    /// <summary>
    /// A slot click has two meanings. If the character inventory is open, clicking a filled slot
    /// unequips it and saves. If all three inventories are closed, the slot's item is handed to
    /// MapEditor for placement. If only another category's inventory is open, the click does
    /// nothing.
    /// </summary>
    public void ClickEquipCharacter(int i)
    {
        if (Singleton<MapEditor>.Instance.inventoryOpenCharacter)
        {
            // The bounds check comes before the array read, so an index of EquipMaxCharacter or
            // more, or an empty slot, is ignored.
            if (i < EquipMaxCharacter && inventoryEquipInfoCharacter[i] != -1)
            {
                try
                {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOff);
                }
                catch
                {

                }
                // The old id is kept so that its inventory cell can be returned to the transparent
                // background and white text.
                int temp = inventoryEquipInfoCharacter[i];
                inventoryEquipInfoCharacter[i] = (ObscuredInt)(-1);
                equipImageListCharacter[i].sprite = null;
                equipImageListCharacter[i].gameObject.SetActive(false);
                equipCostTextListCharacter[i].text = string.Empty;
                equipCostTextListCharacter[i].gameObject.SetActive(false);

                if (temp < MapInfo.CharacterMax)
                {
                    for (int k = 0; k < MapInfo.CharacterMax; k++)
                    {
                        if (k == temp)
                        {
                            characterBackGroundImageList[k].color = BackGroundAlpha;
                            characterCostTextList[k].color = Color.white;
                            break;
                        }
                    }
                }
                
                // Rewrites the saved string after the slot is emptied. For the single character
                // slot this becomes "-1".
                sb = new StringBuilder();
                for (int k = 0; k < EquipMaxCharacter; k++)
                {
                    sb.Append(inventoryEquipInfoCharacter[k]);
                    sb.Append(';');
                }
                sb = sb.Remove(sb.Length - 1, 1);
                ObscuredPrefs.SetString("EquipInfoCharacter", sb.ToString());
            }
        }
        else if (!Singleton<MapEditor>.Instance.inventoryOpenCharacter &&
                 !Singleton<MapEditor>.Instance.inventoryOpenBlock &&
                 !Singleton<MapEditor>.Instance.inventoryOpenTrigger &&
                 i < EquipMaxCharacter && inventoryEquipInfoCharacter[i] != -1)
        {
            // Passes the equipped item id, not the slot index, to MapEditor.
            Singleton<MapEditor>.Instance.SetObjectCharacter(inventoryEquipInfoCharacter[i]);
            
            // The selection marker moves only when MapEditor's build flag is set after the call
            // above.
            if (Singleton<MapEditor>.Instance.build)
            {
                EquipShowSelectCharacter(i);
            }
        }
    }
    
    /// <summary>
    /// Same dual behaviour as ClickEquipCharacter, for block slots, the block inventory flag and
    /// MapEditor.SetObjectBlock.
    /// </summary>
    public void ClickEquipBlock(int i)
    {
        if (Singleton<MapEditor>.Instance.inventoryOpenBlock)
        {
            if (i < EquipMaxBlock && inventoryEquipInfoBlock[i] != -1)
            {
                try
                {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOff);
                }
                catch
                {

                }
                // The old id is kept before the slot is cleared, so that its inventory cell can be
                // unmarked.
                int temp = inventoryEquipInfoBlock[i];
                inventoryEquipInfoBlock[i] = (ObscuredInt)(-1);
                equipImageListBlock[i].sprite = null;
                equipImageListBlock[i].gameObject.SetActive(false);
                equipCostTextListBlock[i].text = string.Empty;
                equipCostTextListBlock[i].gameObject.SetActive(false);

                if (temp < MapInfo.BlockMax)
                {
                    for (int k = 0; k < MapInfo.BlockMax; k++)
                    {
                        if (k == temp)
                        {
                            blockBackGroundImageList[k].color = BackGroundAlpha;
                            blockCostTextList[k].color = Color.white;
                            break;
                        }
                    }
                }
                
                sb = new StringBuilder();
                for (int k = 0; k < EquipMaxBlock; k++)
                {
                    sb.Append(inventoryEquipInfoBlock[k]);
                    sb.Append(';');
                }
                sb = sb.Remove(sb.Length - 1, 1);
                ObscuredPrefs.SetString("EquipInfoBlock", sb.ToString());
            }
        }
        else if (!Singleton<MapEditor>.Instance.inventoryOpenCharacter &&
                 !Singleton<MapEditor>.Instance.inventoryOpenBlock &&
                 !Singleton<MapEditor>.Instance.inventoryOpenTrigger &&
                 i < EquipMaxBlock && inventoryEquipInfoBlock[i] != -1)
        {
            // Passes the block id in this slot to MapEditor. The marker follows only in build
            // mode.
            Singleton<MapEditor>.Instance.SetObjectBlock(inventoryEquipInfoBlock[i]);
            
            if (Singleton<MapEditor>.Instance.build)
            {
                EquipShowSelectBlock(i);
            }
        }
    }

    /// <summary>
    /// Same dual behaviour for trigger slots, keyed on the trigger inventory flag and
    /// MapEditor.SetObjectTrigger.
    /// </summary>
    public void ClickEquipTrigger(int i)
    {
        if (Singleton<MapEditor>.Instance.inventoryOpenTrigger)
        {
            if (i < EquipMaxTrigger && inventoryEquipInfoTrigger[i] != -1)
            {
                try
                {
                    Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.quickBarOff);
                }
                catch
                {

                }
                // The old id is kept before clearing, for the cell unmarking below.
                int temp = inventoryEquipInfoTrigger[i];
                inventoryEquipInfoTrigger[i] = (ObscuredInt)(-1);
                equipImageListTrigger[i].sprite = null;
                equipImageListTrigger[i].gameObject.SetActive(false);
                equipCostTextListTrigger[i].text = string.Empty;
                equipCostTextListTrigger[i].gameObject.SetActive(false);

                if (temp < MapInfo.TriggerMax)
                {
                    for (int k = 0; k < MapInfo.TriggerMax; k++)
                    {
                        if (k == temp)
                        {
                            triggerBackGroundImageList[k].color = BackGroundAlpha;
                            triggerCostTextList[k].color = Color.white;
                            break;
                        }
                    }
                }
                
                sb = new StringBuilder();
                for (int k = 0; k < EquipMaxTrigger; k++)
                {
                    sb.Append(inventoryEquipInfoTrigger[k]);
                    sb.Append(';');
                }
                sb = sb.Remove(sb.Length - 1, 1);
                ObscuredPrefs.SetString("EquipInfoTrigger", sb.ToString());
            }
        }
        else if (!Singleton<MapEditor>.Instance.inventoryOpenCharacter &&
                 !Singleton<MapEditor>.Instance.inventoryOpenBlock &&
                 !Singleton<MapEditor>.Instance.inventoryOpenTrigger &&
                 i < EquipMaxTrigger && inventoryEquipInfoTrigger[i] != -1)
        {
            // Passes the trigger id in this slot to MapEditor. The marker follows only in build
            // mode.
            Singleton<MapEditor>.Instance.SetObjectTrigger(inventoryEquipInfoTrigger[i]);
            
            if (Singleton<MapEditor>.Instance.build)
            {
                EquipShowSelectTrigger(i);
            }
        }
    }
    
    /// <summary>
    /// Shows the selection marker on the slot at index and hides it on every other character slot,
    /// so at most one marker in this category is visible.
    /// </summary>
    private void EquipShowSelectCharacter(int index)
    {
        for (int i = 0; i < EquipMaxCharacter; i++)
        {
            if (i == index)
            {
                equipSelectImageListCharacter[i].gameObject.SetActive(true);
            }
            else
            {
                equipSelectImageListCharacter[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Same single-marker rule for the four block slots. For example, index 2 shows marker 2 and
    /// hides markers 0, 1 and 3.
    /// </summary>
    private void EquipShowSelectBlock(int index)
    {
        for (int i = 0; i < EquipMaxBlock; i++)
        {
            if (i == index)
            {
                equipSelectImageListBlock[i].gameObject.SetActive(true);
            }
            else
            {
                equipSelectImageListBlock[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same single-marker rule for the six trigger slots. An index outside 0 to 5 hides them all.
    /// </summary>
    private void EquipShowSelectTrigger(int index)
    {
        for (int i = 0; i < EquipMaxTrigger; i++)
        {
            if (i == index)
            {
                equipSelectImageListTrigger[i].gameObject.SetActive(true);
            }
            else
            {
                equipSelectImageListTrigger[i].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Hides the selection markers in all three categories at once, leaving slot contents and saved
    /// strings unchanged.
    /// </summary>
    private void EquipShowClear()
    {
        for (int i = 0; i < EquipMaxCharacter; i++)
        {
            equipSelectImageListCharacter[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < EquipMaxBlock; i++)
        {
            equipSelectImageListBlock[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < EquipMaxTrigger; i++)
        {
            equipSelectImageListTrigger[i].gameObject.SetActive(false);
        }
    }
}
