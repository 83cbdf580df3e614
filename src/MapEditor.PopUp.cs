/*
 * Runs the map editor's confirmation popups and the flow for registering a map to play.
 * EditorButton fills one shared popup with localized text and rebinds its Yes button to save, load
 * or reset. MapPlay starts GoToMapPlay, which checks the map and then either moves to the loading
 * scene or shows a localized reason through the ShowNotice fade. SetGrid indexes the grid cell
 * objects in the scene by coordinates parsed from their names.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public partial class MapEditor : Singleton<MapEditor> {
    #region popup
    /// <summary>
    /// Passing 0, or pressing any button while the popup is open, closes it; otherwise i picks the
    /// sprite (editorButtonSprite[i - 1]) and, for 1 to 3, the message and the Yes action.
    /// </summary>
    public void EditorButton(int i) {
        if (editorPopUp.activeSelf || i == 0) {
            editorPopUp.SetActive(false);
            // Sound failures are swallowed so a missing sound manager never blocks the popup from
            // opening or closing.
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
            } catch { }
        } else {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.popUp);
            } catch { }
            editorPopUpImage.sprite = editorButtonSprite[i - 1];
            switch (i) {
                case 1:
                    if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea) {
                        editorPopUpText.text = "맵을 저장 하시겠습니까?";
                    } else if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan) {
                        editorPopUpText.text = "マップをセーブしますか?";
                    } else if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.China) {
                        editorPopUpText.text = "你要保存的地圖?";
                    } else {
                        editorPopUpText.text = "Do you want to save your map?";
                    }
                    // Clearing first keeps one action per Yes press; without it, opening the save
                    // popup and then the load popup would run both actions.
                    editorPopUpYesButton.onClick.RemoveAllListeners();
                    editorPopUpYesButton.onClick.AddListener(() => { SaveMapInfo(); });
                    break;
                case 2:
                    if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea) {
                        editorPopUpText.text = "맵을 불러오시겠습니까?";
                    } else if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan) {
                        editorPopUpText.text = "マップを読み込みますか?";
                    } else if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.China) {
                        editorPopUpText.text = "你確定你要加載的地圖?";
                    } else {
                        editorPopUpText.text = "Do you want to load your map?";
                    }
                    editorPopUpYesButton.onClick.RemoveAllListeners();
                    editorPopUpYesButton.onClick.AddListener(() => { LoadMapInfo(); });
                    break;
                case 3:
                    if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea) {
                        editorPopUpText.text = "맵을 초기화 하시겠습니까?";
                    } else if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan) {
                        editorPopUpText.text = "マップを初期化しますか?";
                    } else if(Singleton<AppInfomation>.Instance.countryCode == CountryCode.China) {
                        editorPopUpText.text = "你確定要初始化地圖?";
                    } else {
                        editorPopUpText.text = "Do you want to reset your map?";
                    }
                    editorPopUpYesButton.onClick.RemoveAllListeners();
                    editorPopUpYesButton.onClick.AddListener(() => { ClearMap(); });
                    break;
                // Other values still set the sprite and open the popup, but they keep whatever
                // text and Yes action were set last.
                default:
                    break;
            }
            editorPopUp.SetActive(true);      
        }
    }

    /// <summary>
    /// Toggles the register popup, playing the select sound on close and the popup sound on open.
    /// </summary>
    public void OpenRegistButton() {
        if (registPopUp.activeSelf) {
            registPopUp.SetActive(false);
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.select);
            } catch { }
        } else {
            try {
                Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.popUp);
            } catch { }
            registPopUp.SetActive(true);
        }
    }

    public void MapPlay() {
        try {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.regist);
        } catch { }
        registPopUp.SetActive(false);
        // Started by name so the coroutine is run the same way as ShowNotice, which is stopped and
        // restarted by name.
        StartCoroutine("GoToMapPlay");
    }

    IEnumerator GoToMapPlay() {
        // Called before any check, so the checks below read the fields as they stand after this
        // call.
        _mapInfo.GetMapInfo();

        // Registering needs both a start object and a goal object, a cost not below zero, and at
        // least 200 spent. For example, totalCost 1000 and remainingCost 850 means 150 spent, so
        // this branch is skipped and the last branch reports it.
        if (!(_gridManager.mongdang == null || _gridManager.mapEditorGoal == null) 
            && remainingCost >= 0 && (totalCost - remainingCost) >= 200) {
            try {
                Singleton<Cloud>.Instance.FadeOut(0.5f, false);
            } catch { }                  
            // The wait matches the 0.5 s fade, so the scene change happens after the screen is
            // covered.
            yield return new WaitForSeconds(.5f);
            // Copies the temporary map in slot selectedNumber into the play map, then names
            // "MapRegist" as the scene the Loading scene should open.
            _user.SetPlayMapInfo(_user.GetUserTempMapInfo(selectedNumber));
            _manager.loadingSceneName = "MapRegist";
            SceneManager.LoadScene("Loading");
        } else if (_gridManager.mongdang == null || _gridManager.mapEditorGoal == null) {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea) {
                noticeText.text = "맵을 등록하려면 시작지점과 골지점이 필요합니다.";
            } else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan) {
                noticeText.text = "登録するには、出発点とゴール地点が必要です.";
            } else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China) {
                noticeText.text = "要進行註冊, 你需要一個出發點和落腳點點.";
            } else {
                noticeText.text = "To register, you need a starting point and goal point.";
            }
            // Restarting the notice resets its timing, so repeated failed attempts show one notice
            // instead of overlapping fades.
            StopCoroutine("ShowNotice");
            StartCoroutine("ShowNotice");
        } else if (remainingCost < 0) {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea) {
                noticeText.text = "코스트가 부족합니다.";
            } else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan) {
                noticeText.text = "コストが足りません.";
            } else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China) {
                noticeText.text = "成本是不夠的.";
            } else {
                noticeText.text = "Cost is not enough.";
            }
            StopCoroutine("ShowNotice");
            StartCoroutine("ShowNotice");
        } else if ((totalCost - remainingCost) < 200) {
            if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Korea) {
                noticeText.text = "수정 200개 이상 사용해야 등록할 수 있습니다.";
            } else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.Japan) {
                noticeText.text = "水晶を200個以上使わないと登録出来ません.";
            } else if (Singleton<AppInfomation>.Instance.countryCode == CountryCode.China) {
                noticeText.text = "Need to use more than 200 Crystals to register.";
            } else {
                noticeText.text = "Need to use more than 200 Crystals to register.";
            }
            StopCoroutine("ShowNotice");
            StartCoroutine("ShowNotice");
        }
    }

    IEnumerator ShowNotice() {
        try {
            Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<MapEditorSoundManager>.Instance.popUp);
        } catch { }
        // Kills any fade still running on the group before starting a new one. The notice fades in
        // over 0.3 s, stays until 1 s after the start, fades out over 0.3 s and is hidden about
        // 1.3 s in.
        noticeGroup.DOKill();
        notice.gameObject.SetActive(true);
        noticeGroup.DOFade(1f, 0.3f);
        yield return new WaitForSeconds(1f);
        noticeGroup.DOFade(0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        notice.gameObject.SetActive(false);
    }
    #endregion

    void SetGrid() {
        // Every tagged object gets its transform stored, even if its name cannot be parsed into
        // the grid.
        _gridObjs = GameObject.FindGameObjectsWithTag("Grid");
        _gridTransforms = new Transform[_gridObjs.Length];
        for (int i = 0; i < _gridObjs.Length; i++) {
            _gridTransforms[i] = _gridObjs[i].transform;
            string[] s;
            int x;
            int y;
            try {
                // Drops the first four characters and splits on '-'. A name whose remainder is
                // "3-5" is stored at _grid[3, 5].
                s = _gridObjs[i].name.Remove(0, 4).Split('-');
                x = System.Convert.ToInt32(s[0]);
                y = System.Convert.ToInt32(s[1]);
                _grid[x, y] = _gridObjs[i];
                s = null;
            } catch {
                s = null;
            }
        }
    }
}
