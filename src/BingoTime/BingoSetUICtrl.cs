/*
 * Runs the bingo settings dialog, with sound effect and music toggles, a feedback button and a
 * close button. Awake wires the controls, loads the saved toggle states from PlayerPrefs and pops
 * the content in with an iTween scale. Each toggle change stores 1 or 0 under its PlayerGlobalData
 * key. Closing shrinks the content and closes the UI after the same duration.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace BingoTime
{
    public class BingoSetUICtrl : MonoBehaviour
    {
        /// <summary>
        /// "音效"单选框
        /// </summary>
        private Toggle m_SoundEffect;
        /// <summary>
        /// "音乐"单选框
        /// </summary>
        private Toggle m_Music;

        private Transform m_Content;

        private static UnityAction no;
        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // 注册反馈按钮的监听事件
            transform.Find("Content/FeedBackButton").GetComponent<Button>().onClick.AddListener(OnClickFeedBack);
            // 关闭按钮
            transform.Find("Content/CloseButton").GetComponent<Button>().onClick.AddListener(OnClickCloseButton);

            // Both toggles are found under Content by fixed names and must exist in the prefab.
            m_SoundEffect = transform.Find("Content/SoundEffect").GetComponent<Toggle>();
            m_Music = transform.Find("Content/Music").GetComponent<Toggle>();

            m_Content = transform.Find("Content");
            // The listeners are added before InitUI, so InitUI's isOn assignments fire them
            // whenever a stored value differs from the prefab's initial toggle state.
            m_SoundEffect.onValueChanged.AddListener(OnChangeSoundEffect);
            m_Music.onValueChanged.AddListener(OnChangeMusic);

            InitUI();

            // The content starts at zero scale and grows to full size over the shared second-UI
            // opening time.
            m_Content.localScale = Vector3.zero;
            iTween.ScaleTo(m_Content.gameObject,Vector3.one,PlayerGlobalData.openSecodeUiUseTime);
        }
        /// <summary>
        /// 初始化按钮显示
        /// </summary>
        private void InitUI()
        {
            // A missing key reads as 1, so both toggles start on for a new player; any stored
            // value other than 1 shows as off.
            m_SoundEffect.isOn = PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1) == 1 ? true : false;
            m_Music.isOn = PlayerPrefs.GetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1) == 1 ? true : false;
        }
        /// <summary>
        /// 改变音效大小响应事件
        /// </summary>
        /// <param name="isOn"></param>
        void OnChangeSoundEffect(bool isOn)
        {
            if (isOn)
            {
                // The choice is stored as 1 for on and 0 for off, matching what InitUI reads back.
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 1);
            }
            else
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetSoundEffectKey, 0);
            }
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        }

        void OnChangeMusic(bool isOn)
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // The stored flag is written before the background-music call in both branches.
            if (isOn)
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 1);
                SingleObject<SoundManager>.instance.PlaySound(SoundType.datingBackgorund, true);
            }
            else
            {
                PlayerPrefs.SetInt(PlayerGlobalData.PlayerSetBackgroundMusicKey, 0);
                SingleObject<SoundManager>.instance.PlaySound(SoundType.datingBackgorund, true);
            }
        }

        /// <summary>
        /// 点击关闭按钮时的响应事件
        /// </summary>
        void OnClickCloseButton()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            // The shrink and the scheduled close share openSecodeUiUseTime, so the window is
            // removed only when the shrink has finished.
            iTween.LinerScaleTo(m_Content.gameObject, Vector3.zero, PlayerGlobalData.openSecodeUiUseTime);
            SingleObject<SchudleManger>.instance.Schudle(
                    () =>
                    {
                        SingleObject<UIManager>.instance.Close(UIType.BingoTimeSetUI);
                    },
                    PlayerGlobalData.openSecodeUiUseTime);
            
        }
 
        /// <summary>
        /// 点击反馈按钮时候的响应事件
        /// </summary>
        void OnClickFeedBack()
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            #region 发送反馈的邮件
            // Sending feedback is delegated entirely to the SDK manager's SendEmail.
            SingleObject<SDKManager>.instance.SendEmail();
            #endregion
        }
    }
}
