/*
 * Drives a pop-up box that is either a yes/no query or a single OK notice. A static opener asks
 * UIManager to open the given prefab. In the load callback it stores the caller's callback, the
 * style and the asset type on the new controller, and can also write the title and body text.
 * Awake finds the child widgets and wires the buttons, and Start then shows the buttons for the
 * chosen style. Any button reports a bool to the callback once, then shrinks the box over 0.3
 * seconds before UIManager removes it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageBoxCtrl : MonoBehaviour 
{
    /// <summary>
    /// Set by the static openers and may stay null, in which case the buttons only close the box.
    /// </summary>
    private UnityAction<bool> _callback;

    //消息箱里面的内容文本
    private Text _content;
    //消息箱里面的标题文本
    private Text _title;

    //确定按钮
    private Button _yesButton;
    //取消按钮
    private Button _noButton;
    //只有确定按钮的按钮
    private Button _okButton;

    //消息箱内容对象
    private Transform _objContent;

    /// <summary>
    /// Kept so CloseUI closes the same asset that was opened, because one controller serves
    /// whatever box prefab is passed in.
    /// </summary>
    private GameAsset _boxType;

    /// <summary>
    /// 消息箱类型 1确认 2退出
    /// </summary>
    private int _type = 1;

    /// <summary>
    /// Set once a button has answered, so later taps during the close animation are ignored.
    /// </summary>
    private bool _closing;


    private void Awake()
    {
        //获得内容对象
        _objContent = transform.Find("Content");
        //从内容对象中获得内容文本组建
        _content = _objContent.Find("Content").GetComponent<Text>();
        //从内容对象中获得标题文本组建
        _title = _objContent.Find("Tile").GetComponent<Text>();

        //获得并绑定确定按钮的回调
        _yesButton = _objContent.Find("Yes").GetComponent<Button>();
        _yesButton.onClick.AddListener(OnClickYes);

        //获得并绑定取消按钮的回调
        _noButton = _objContent.Find("No").GetComponent<Button>();
        _noButton.onClick.AddListener(OnClickNo);

        _okButton = _objContent.Find("Ok").GetComponent<Button>();
        _okButton.onClick.AddListener(OnClickOk);

        //开始播放打开消息框的动画
        JianBianInterCtrl.JianBianByScale(_objContent.gameObject, Vector3.zero, Vector3.one, 0.3f);
    }

    // Use this for initialization
    private void Start () {
        //显示不同风格的消息框
        ShowUIByType();
    }
	
	/// <summary>
	/// Runs from Start, so _type must already be set by the opener's callback. 1 shows Yes and No,
	/// 2 shows only Ok, and any other value hides all three.
	/// </summary>
	private void ShowUIByType () {
        _yesButton.gameObject.SetActive(_type == 1);
        _noButton.gameObject.SetActive(_type == 1);
        _okButton.gameObject.SetActive(_type == 2);
    }

    private void SetContent(string title, string content)
    {
        _content.text = content;
        _title.text = title;
    }

    private void OnClickYes()
    {
        if (_closing)
        {
            return;
        }
        if (_callback != null)
        {
            _callback(true);
        }
        CloseUI();
    }

    private void OnClickNo()
    {
        if (_closing)
        {
            return;
        }
        if(_callback!=null)
        {
            _callback(false);
        }
        CloseUI();
    }

    /// <summary>
    /// Ok reports true, the same answer as Yes.
    /// </summary>
    private void OnClickOk()
    {
        if (_closing)
        {
            return;
        }
        if (_callback != null)
        {
            _callback(true);
        }
        CloseUI();
    }

    private void CloseUI()
    {
        _closing = true;
        iTween.LinerScaleTo(_objContent.gameObject, Vector3.zero, 0.3f);
        // The close waits 0.3 seconds to match the shrink animation.
        SingleObject<SchudleManger>.instance.MustExecuteSchudle(delegate() 
        {
            SingleObject<UIManager>.instance.Close(_boxType);
        }, 0.3f);
    }

    /// <summary>
    /// 静态函数 用于打开消息框 
    /// </summary>
    /// <param name="boxType">UI的类型</param>
    /// <param name="title">标题文本</param>
    /// <param name="content">内容文本</param>
    /// <param name="callback">回调方法</param>
    /// <param name="reSetContent">是否使用参数里面的文本</param>
    public static void OpenMessageBox(GameAsset boxType,string title,string content, UnityAction<bool> callback ,
        bool reSetContent = true)
    {
        SingleObject<UIManager>.instance.OpenUI(boxType, null, delegate(GameObject obj)
        {
            MessageBoxCtrl ctrl = obj.GetComponent<MessageBoxCtrl>();
            ctrl._callback = callback;
            // Style 2 is the OK-only notice; OpenQueryBox uses style 1 for the yes/no pair.
            ctrl._type = 2;
            ctrl._boxType = boxType;
            // With reSetContent false, the text already in the prefab is left as it is.
            if (reSetContent)
            {
                ctrl.SetContent(title, content);
            }
        });
    }

    public static void OpenQueryBox(GameAsset boxType, string title, string content, UnityAction<bool> callback,
        bool reSetContent = true)
    {
        SingleObject<UIManager>.instance.OpenUI(boxType, null, delegate(GameObject obj)
        {
            MessageBoxCtrl ctrl = obj.GetComponent<MessageBoxCtrl>();
            ctrl._callback = callback;
            ctrl._type = 1;
            ctrl._boxType = boxType;
            if (reSetContent)
            {
                ctrl.SetContent(title, content);
            }
        });
    }
}
