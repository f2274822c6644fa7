/*
 * Runs the video bingo settings dialog. Sound-effect and music switches are stored in PlayerPrefs
 * as 1 (on, the default) or 0, and a row of speed buttons is bound to
 * PlayerDataMannager.systemyCallNumberSpeedLevel. The dialog also has a close button and a return
 * button that opens the lobby. Awake wires every button, grows the content from zero scale and
 * paints the current state; each switch click saves the flipped value and repaints from
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BingoTime
{
    public class VdioBingoSetUICtrl : MonoBehaviour
    {

        private Transform _SoundEffectButton;
        private Transform _MusicButton;
        private Transform _content;

        private Transform _speed;
        // Use this for initialization
        void Awake()
        {
            _SoundEffectButton = transform.Find("Content/SoundEffect");
            _MusicButton = transform.Find("Content/Music");

            transform.Find("Content/CloseButton").GetComponent<Button>().onClick.AddListener(OnClickCloseButton);
            transform.Find("Content/ReturnGame").GetComponent<Button>().onClick.AddListener(OnClickBackDaTing);

            _speed = transform.Find("Content/Speed");

            _SoundEffectButton.GetComponent<Button>().onClick.AddListener(()=> 
            {
                // GetInt + 1 == 1 is true only when the stored value is 0, so each click flips the
                // setting: a stored 1 turns it off and a stored 0 turns it on.
                OnChangeSoundEffect(PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1) + 1 == 1);
                InitUI();
            });
            _MusicButton.GetComponent<Button>().onClick.AddListener(()=> 
            {
                OnChangeMusic(PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1) + 1 == 1);
                InitUI();
            });

            _content = transform.Find("Content");
            // The content is scaled to zero first so it grows in over openSecodeUiUseTime; closing
            // shrinks it over the same time.
            _content.localScale = Vector3.zero;
            iTween.ScaleTo(_content.gameObject, Vector3.one, PlayerGlobalData.openSecodeUiUseTime);

            InitUI();
            InitSpeed();
        }
       private void InitUI()
        {
            SetButtonSate(_SoundEffectButton, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1) == 1);
            SetButtonSate(_MusicButton, PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1) == 1);
        }
        private void InitSpeed()
        {
            for (int i = 0; i < _speed.childCount; i++)
            {
                // Copying i gives each listener its own index instead of the shared loop variable.
                int temp = i;
                Transform item = _speed.GetChild(i);
                // Children beyond the saved level turn transparent: with level 3, children 0 to 2
                // keep their image color and children from 3 on fade.
                if(i> PlayerDataMannager.systemyCallNumberSpeedLevel-1)
                {
                    item.GetComponent<Image>().color = PlayerGlobalData.transparent;
                }
                item.GetComponent<Button>().onClick.AddListener(()=> {
                    OnClickSpeed(temp);
                });
            }

        }


        private void SetButtonSate(Transform button, bool isOn)
        {
            bool temp = true;
            // Exactly one of the ON and Off children is active.
            button.Find("ON").gameObject.SetActive(isOn == temp);
            button.Find("Off").gameObject.SetActive(!isOn);
        }
        private void OnChangeSoundEffect(bool isOn)
        {
            if (isOn)
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 0);
            }

            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false,false);
        }
        private void OnChangeMusic(bool isOn)
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false, false);
            // The pref is written before the background music call in both branches.
            if (isOn)
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1);
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bingo_backgorund, true, false);
            }
            else
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 0);
                SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.bingo_backgorund, true, false);
                
            }
        }
        private void OnClickSpeed(int index)
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false, false);
            // The button index is zero-based and the level is one-based: the third button (index
            // 2) sets level 3.
            PlayerDataMannager.systemyCallNumberSpeedLevel = index + 1;
            // Unlike InitSpeed, this repaints every child, turning the children up to the level
            // back to white.
            for (int i = 0; i < _speed.childCount; i++)
            {
                Transform item = _speed.GetChild(i);
                if (i> PlayerDataMannager.systemyCallNumberSpeedLevel - 1)
                {
                    item.GetComponent<Image>().color = PlayerGlobalData.transparent;
                }
                else
                {
                    item.GetComponent<Image>().color = Color.white;
                }
            }
        }

        private void OnClickCloseButton()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false, false);
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false, false);
            iTween.LinerScaleTo(_content.gameObject, Vector3.zero, PlayerGlobalData.openSecodeUiUseTime);
            // The dialog is closed only after the shrink animation's duration, so the animation
            // finishes while it is visible.
            SingleObject<SchudleManger>.instance.Schudle(() =>
            {
                SingleObject<UIManager>.instance.Close(UIType.VdioBingoSetUI, true, false);
            }, PlayerGlobalData.openSecodeUiUseTime);
            // Closing resumes play only from the paused state; other states are left alone.
            if (PlayerDataMannager.gameState == GameState.Pasue)
            {
                PlayerDataMannager.gameState = GameState.PlayIng;
            }
        }
        private void OnClickBackDaTing()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click, false, false);

            // Opens the lobby, closes the game UI, then closes this dialog at once without the
            // shrink animation.
            SingleObject<GameTypeMannager>.instance.OpenDating(null);
            BingoGameUiCtrl.instance.CloseUI();
            SingleObject<UIManager>.instance.Close(UIType.VdioBingoSetUI, true, false);

        }


    }

}
