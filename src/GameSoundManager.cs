/*
 * Chooses one background track for the current stage and hands it to the shared SoundManager; the
 * class also holds the sound-effect clips as inspector fields. Start runs SelectBGM before
 * AudioSetting, because playback uses the _stageBGM that SelectBGM fills in. The track normally
 * follows the section StageManager reports. When that is none of the six named sections, the scene
 * name decides whether the user's temporary map, a friend's map or a random map supplies the
 * section instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSoundManager : Singleton<GameSoundManager>
{
    public AudioClip _grassBGM;
    public AudioClip _desertBGM;
    public AudioClip _jungleBGM;
    public AudioClip _lavaBGM;
    public AudioClip _iceBGM;
    public AudioClip _chaosBGM;
    public AudioClip _clearBGM;
    /// <summary>
    /// Set only by SelectBGM; it stays null when no branch matches and is then passed to BGMPlay as
    /// it is.
    /// </summary>
    AudioClip _stageBGM;

    public AudioClip charChange;
    public AudioClip changeMode;
    public AudioClip drawDoor;
    public AudioClip drawPortal;
    public AudioClip erase;
    public AudioClip charFallen;
    public AudioClip cloudGo;
    public AudioClip golemWalk;
    public AudioClip golemActive;
    public AudioClip fireTurnOn;
    public AudioClip fireTurnOff;
    public AudioClip rainAltar;
    public AudioClip goalTriggerOn;
    public AudioClip goalTriggerIn;
    public AudioClip goalTriggerButton;
    public AudioClip inkCharge;
    public AudioClip inkCount;
    public AudioClip dropInk;
    public AudioClip jumpStart;
    public AudioClip jumpEnd;
    public AudioClip portalIn;
    public AudioClip portalOut;
    public AudioClip openWallButton;
    public AudioClip popUp;
    public AudioClip warpIn;
    public AudioClip warpOut;
    public AudioClip popIcon;
    public AudioClip iconSelect;
    public AudioClip pickGround;
    public AudioClip pushBox;
    public AudioClip spreadInk;
    public AudioClip dropTile;
    public AudioClip shakeTile;
    public AudioClip eraseProperty;
    public AudioClip dontGo;
    public AudioClip savePoint;
    public AudioClip loadPoint;
    public AudioClip buyPencil;
    public AudioClip tutorialPopUp;
    
    // Use this for initialization
    void Start()
    {
        SelectBGM();
        AudioSetting();
    }

    void AudioSetting()
    {
        // 신으로 배경음 소리 조절
        try
        {
            // Any exception thrown by playback is caught and dropped, so Start still finishes when
            // SoundManager cannot play the track.
            Singleton<SoundManager>.Instance.BGMPlay(_stageBGM, null); // 배경음 
        }
        catch
        {
        }
    }

    void SelectBGM()
    {

		// Each of the six sections maps straight to its own clip; any other value falls through to
		// the scene checks under default.
		switch (Singleton<StageManager>.Instance.GetSelectSection()) 
		{
			case Section.Grass:
				_stageBGM = _grassBGM;
				break;

			case Section.Desert:
				_stageBGM = _desertBGM;
				break;

			case Section.Jungle:
				_stageBGM = _jungleBGM;
				break;

			case Section.Lava:
				_stageBGM = _lavaBGM;
				break;

			case Section.Ice:
				_stageBGM = _iceBGM;
				break;

			case Section.Chaos:
				_stageBGM = _chaosBGM;
				break;

			default:

				// In MapRegist the section comes from the user's temporary map stored under the
				// chosen map number held in key. Each else-if calls GetUserTempMapType again,
				// converts the result to int and then to Section, and tests one section; a value
				// matching none of them leaves _stageBGM unset.
				if (SceneManager.GetActiveScene().name == "MapRegist") {
					ObscuredInt key = Singleton<User>.Instance.GetChoiceMyNumber ();

					if ((Section)(int)Singleton<User>.Instance.GetUserTempMapType(key) == Section.Grass) {
						_stageBGM = _grassBGM;
					} else if ((Section)(int)Singleton<User>.Instance.GetUserTempMapType(key) == Section.Desert) {
						_stageBGM = _desertBGM;
					} else if ((Section)(int)Singleton<User>.Instance.GetUserTempMapType(key) == Section.Jungle) {
						_stageBGM = _jungleBGM;
					} else if ((Section)(int)Singleton<User>.Instance.GetUserTempMapType(key) == Section.Lava) {
						_stageBGM = _lavaBGM;
					} else if ((Section)(int)Singleton<User>.Instance.GetUserTempMapType(key) == Section.Ice) {
						_stageBGM = _iceBGM;
					} else if ((Section)(int)Singleton<User>.Instance.GetUserTempMapType(key) == Section.Chaos) {
						_stageBGM = _chaosBGM;
					}
				}else if(SceneManager.GetActiveScene().name == "MapPlay"){
					// In MapPlay the friend flag from Manager picks the source: the friend's map
					// type when it is set, otherwise the random map type for the chosen random
					// number. Any other scene name leaves _stageBGM unset.
					if(Singleton<Manager>.Instance.GetBlackholeFriend())
					{
						if ((Section)(int)Singleton<User>.Instance.GetFriendMapType() == Section.Grass) {
							_stageBGM = _grassBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetFriendMapType() == Section.Desert) {
							_stageBGM = _desertBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetFriendMapType() == Section.Jungle) {
							_stageBGM = _jungleBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetFriendMapType() == Section.Lava) {
							_stageBGM = _lavaBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetFriendMapType() == Section.Ice) {
							_stageBGM = _iceBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetFriendMapType() == Section.Chaos) {
							_stageBGM = _chaosBGM;
						}
					}
					else
					{
						// Each test fetches the random map type again with a fresh
						// GetChoiceRandomNumber call instead of reading it once.
						if ((Section)(int)Singleton<User>.Instance.GetRandomMapType (Singleton<User>.Instance.GetChoiceRandomNumber()) == Section.Grass) {
							_stageBGM = _grassBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetRandomMapType (Singleton<User>.Instance.GetChoiceRandomNumber()) == Section.Desert) {
							_stageBGM = _desertBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetRandomMapType (Singleton<User>.Instance.GetChoiceRandomNumber()) == Section.Jungle) {
							_stageBGM = _jungleBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetRandomMapType (Singleton<User>.Instance.GetChoiceRandomNumber()) == Section.Lava) {
							_stageBGM = _lavaBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetRandomMapType (Singleton<User>.Instance.GetChoiceRandomNumber()) == Section.Ice) {
							_stageBGM = _iceBGM;
						} else if ((Section)(int)Singleton<User>.Instance.GetRandomMapType (Singleton<User>.Instance.GetChoiceRandomNumber()) == Section.Chaos) {
							_stageBGM = _chaosBGM;
						}
					}
				}
			break;
		}
    }
}
