using UnityEngine;

public class IntroSoundManager : Singleton<IntroSoundManager>
{
     // 오프닝 BGM
     public AudioClip openingBgm;

     // 인트로 BGM
     public AudioClip introBgm;

     // 크리스탈 적립 사운드
     public AudioClip crystal;

     // 스테이지 선택 사운드
     public AudioClip[] _stageSelect = new AudioClip[8];

     // 레벨 선택 사운드
     public AudioClip[] _levelSelect = new AudioClip[3];

     // 메뉴 버튼 클릭
     public AudioClip menuClick;

     // 팝업창 
     public AudioClip popUp;

     // 행성 읽어주는 사운드
     public AudioClip planet;

     // 새로고침
     public AudioClip refresh;

     private void Start()
     {
          AudioSetting();
     }

     /// <summary>
     /// Plays the opening music on a first launch and the intro music on a restart. Any exception
     /// from the managers is swallowed, so the scene loads without background music.
     /// </summary>
     private void AudioSetting()
     {
          try {
               if (!Singleton<Manager>.Instance.GetIsReStart())
               {
                    Singleton<SoundManager>.Instance.BGMPlay(openingBgm, null);
               }
               else
               {
                    Singleton<SoundManager>.Instance.BGMPlay(introBgm, null);
               }
          } catch {}
     }
}
