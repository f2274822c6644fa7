/*
 * Shows a scrolling list of icons, and each icon opens a store page from _iconMarketPaths. Start
 * wires the close button, builds the list from a template and plays a 0.3-second scale-in. The
 * list stays hidden until 0.4 seconds later, when it is shown and its scroll content is reset to
 * the origin. Closing scales the panel down and closes it through UIManager after 0.3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class MoreGameUICtrl : MonoBehaviour 
{
    private Transform _iconList;
    private string _iconPath = "Sprite/Common/MoreGames/targetAtlas/";
    private GameObject _content;

    /// <summary>
    /// Order matters: entry i pairs with the sprite named icon(i+1), so a new link needs a matching
    /// sprite.
    /// </summary>
    private static string[] _iconMarketPaths = new string[]
    {
        "market://details?id=com.cyrevan.bestslots&q=best%20slots",
        "market://details?id=com.cyrevan.bingoage&q=777%20slots",
        "market://details?id=com.cyrevan.classicvideopoker&q=video%20poker",
        "market://details?id=com.cyrevan.jackpotslots&q=jackpot%20slots",
        "market://details?id=com.cyrevan.casinoslots&q=casino%20slots",
        "market://details?id=com.cyrevan.triviabingo&q=bingo",
        "market://details?id=com.cyrevan.vegasslotsparty&q=vegas%20slots",
        "market://details?id=com.cyrevan.bingorun&q=bingo%20games"
    };

    private List<IconTmep> _allIcons = new List<IconTmep>();

    // Use this for initialization
    private void Start ()
    {
        _content = transform.Find("Content").gameObject;
        _iconList = transform.Find("Content/IconList/Viewport/Content");
        Button closeButton = transform.Find("Content/Close").GetComponent<Button>();
        closeButton.onClick.AddListener(delegate() 
        {
            SingleObject<SoundManager>.instance.PlayBingoSound(SoundType.click);
            CloseUI();
        });

        InitUI();
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f);
        _iconList.gameObject.SetActive(false);

        SingleObject<SchudleManger>.instance.Schudle(delegate() 
        {
            _iconList.gameObject.SetActive(true);
            transform.Find("Content/IconList").GetComponent<ScrollRect>().content.localPosition = Vector3.zero;
        },0.4f);

    }
	
    /// <summary>
    /// 初始化列表
    /// </summary>
    private void InitUI()
    {
        // The first child is the template. Each clone is made from it before it is hidden, so the
        // clones start active.
        GameObject iconObj = _iconList.GetChild(0).gameObject;

        for (int i = 0; i < _iconMarketPaths.Length; i++)
        {
            GameObject temp = GameObject.Instantiate(iconObj);
            temp.transform.SetParent(_iconList, false);
            // For i = 0 the sprite path is the atlas folder plus icon1.
            temp.GetComponent<Image>().overrideSprite = PriteSlotPlayerDataMannager.GetSpriteByMylitSprite(_iconPath + "icon" + (i + 1));

            // Copies the loop variable so each listener keeps its own index. Capturing i itself
            // would give every button the final value, which is past the end of the array.
            int tempIndex = i;
            temp.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickIcon(tempIndex);
            });
        }

        iconObj.SetActive(false);
    }

    private void OnClickIcon(int index)
    {
        // Hands the store link to the platform to open.
        Application.OpenURL(_iconMarketPaths[index]);
    }

    private void CloseUI()
    {
        JianBianInterCtrl.JianBianByScale(_content, Vector3.one, Vector3.zero, 0.3f);
        SingleObject<SchudleManger>.instance.Schudle(delegate() 
        {
            SingleObject<UIManager>.instance.Close(UIType.VideoPukerMoreGames);
        },0.3f);
    }

    class IconTmep
    {
        public string marketPath;
        public string iconPackageName;
        public string iconPath;

        public IconTmep(string iconPath,string marketPath)
        {
            this.iconPath = iconPath;
            this.marketPath = marketPath;
        }
    }
}
