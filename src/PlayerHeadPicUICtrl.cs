/*
 * Runs the avatar picker panel. Awake wires the close and upload buttons, gives each existing list
 * child a click handler with its index, and starts the scale-in. Start reveals the list 0.4
 * seconds later and resets its scroll. A preset pick or an uploaded photo records the choice in
 * PlayerGlobalData.playerUseHeadPicIndex, passes the sprite to the callback stored by
 * SelectHeadPic, and closes the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerHeadPicUICtrl : MonoBehaviour 
{
    private Transform _headPicList;
    private Transform _content;
    private UnityAction<Sprite> _onSelectHeadPic;

	// Use this for initialization
	private void Awake ()
	{
	    _content = transform.Find("Content");
	    _headPicList = _content.Find("HeadPicList/Viewport/Content");
	    Button closeButton = _content.Find("CloseButton").GetComponent<Button>();
	    Button upLoadButton = _content.Find("UpLoad").GetComponent<Button>();
	    upLoadButton.onClick.AddListener(OnClickUpLoadButton);
	    closeButton.onClick.AddListener(CloseUI);
	    JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f);

        //子UI是scroll List需要再UI生命周期函数的Awake中屏蔽 
        _headPicList.gameObject.SetActive(false);
	    InitUI();
	}

    private void Start()
    {
        SingleObject<SchudleManger>.instance.Schudle(delegate()
        {
            _headPicList.gameObject.SetActive(true);
            _content.Find("HeadPicList").GetComponent<ScrollRect>().content.localPosition = Vector3.zero;
        }, 0.4f);
    }

    private void InitUI()
    {
        for (int i = 0; i < _headPicList.childCount; i++)
        {
            // Copies the loop index so each listener keeps its own value.
            int temp = i;
            _headPicList.GetChild(i).GetComponent<Button>().onClick.AddListener(() => 
            {
                 OnClickHeadPic(temp);
            }
                );
        }
    }

    private void OnClickHeadPic(int index)
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        // The index is stored one-based as text: the third child (index 2) saves "3" and loads
        // Sprite/Common/HeadPic/3.
        PlayerGlobalData.playerUseHeadPicIndex = (index+1).ToString();
        Sprite sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>(string.Empty, "Sprite/Common/HeadPic/" + PlayerGlobalData.playerUseHeadPicIndex);
        if (_onSelectHeadPic != null)
        {
            _onSelectHeadPic(sprite);
        }

        CloseUI();
    }

    private void OnClickUpLoadButton()
    {
        SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
        // When SDKManager's callback runs, the image is read back from the app's persistent data
        // folder as a file URL.
        SingleObject<SDKManager>.instance.TakePhoto(2, "headPic.png", delegate() 
        {
            string path = "file://" + Application.persistentDataPath + "/headPic.png";
            SingleObject<WWWResouceMannager>.instance.LoadSprite(path, delegate(Sprite sprite)
            {
                if(sprite != null)
                {
                    // -1 marks a custom photo instead of a preset index. If the sprite fails to
                    // load, nothing changes and the panel stays open.
                    PlayerGlobalData.playerUseHeadPicIndex = "-1";
                    if (_onSelectHeadPic != null)
                    {
                        _onSelectHeadPic(sprite);
                    }

                    CloseUI();
                }
            });
        });
    }

    private void CloseUI()
    {
        iTween.LinerScaleTo(_content.gameObject, Vector3.zero, 0.3f);
        SingleObject<SchudleManger>.instance.Schudle(delegate ()
        {
            SingleObject<UIManager>.instance.Close(UIType.PlayerHeadPicUI);
        }, 0.3f);
    }

    public static void SelectHeadPic(UnityAction<Sprite> callback)
    {
        SingleObject<UIManager>.instance.OpenUI(UIType.PlayerHeadPicUI, null, delegate(GameObject obj)
        {
            PlayerHeadPicUICtrl ctrl = obj.GetComponent<PlayerHeadPicUICtrl>();
            // The callback is only stored here; the panel reports the choice later, when the
            // player picks.
            ctrl._onSelectHeadPic = callback;
        });
    }
}
