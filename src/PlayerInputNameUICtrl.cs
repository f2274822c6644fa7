/*
 * Runs a name entry panel with a length limit, and a typed name is checked twice. At end of edit,
 * a name longer than nameMaxLenth shows a tip and disables Ok. On Ok, an empty or too-long name is
 * ignored. A valid name goes to the callback stored by InputName and the panel closes, while the
 * close button closes without calling it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerInputNameUICtrl : MonoBehaviour {

    public int nameMaxLenth = 10;

    private UnityAction<string> _onChangeName;
    private Transform _content;
    private InputField _inputContent;
    private Button _sureButton;
    private Text _tipText;

    // Use this for initialization
    private void Start ()
	{
	    _content = transform.Find("Content");
	    _inputContent = transform.Find("Content/InputContent").GetComponent<InputField>();
        _tipText = transform.Find("Content/TipText").GetComponent<Text>();
	    _sureButton = transform.Find("Content/Ok").GetComponent<Button>();
	    _sureButton.onClick.AddListener(OnClickSure);
	    Button closeButton = transform.Find("Content/Close").GetComponent<Button>();
	    closeButton.onClick.AddListener(delegate() 
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            CloseUI();
        });
        _inputContent.onEndEdit.AddListener(OnEndEdit);
	    JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f);
    }

    private void OnClickSure()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        // Length counts UTF-16 chars, so with the limit 10 a ten-character name passes and an
        // eleven-character one is refused. An empty field is refused here even though OnEndEdit
        // leaves Ok enabled for it.
        if (_inputContent.text.Length == 0 || _inputContent.text.Length > nameMaxLenth)
        {
            return;
        }
        
        if (_onChangeName != null)
        {
            _onChangeName(_inputContent.text);
        }

        CloseUI();
    }

    private void OnEndEdit(string content)
    {
        bool canSubmit = false;
        string tips = string.Empty;
        if (content.Length > nameMaxLenth)
        {
            canSubmit = false;
            tips = "Name is too long";
        }
        else
        {
            canSubmit = true;
        }

        // Also hides the tip and clears its text once a name fits again.
        _tipText.gameObject.SetActive(!canSubmit);
        _tipText.text = tips;
        _sureButton.interactable = canSubmit;
    }

    private void CloseUI()
    {
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.one, Vector3.zero, 0.3f);
        SingleObject<SchudleManger>.instance.Schudle(delegate()
        {
            // Waits 0.3 seconds so the shrink animation finishes first.
            SingleObject<UIManager>.instance.Close(UIType.PlayerChangeNameUI);
        }, 0.3f);
    }

    public static void InputName(UnityAction<string> onChangeName)
    {
        SingleObject<UIManager>.instance.OpenUI(UIType.PlayerChangeNameUI, null, delegate (GameObject obj)
        {
            PlayerInputNameUICtrl ctrl = obj.GetComponent<PlayerInputNameUICtrl>();
            ctrl._onChangeName = onChangeName;
         
        });
    }
}
