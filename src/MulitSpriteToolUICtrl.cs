/*
 * Shows the level markers, result labels, floating tips and light effect for the multi-row poker
 * game. It listens to the main controller's events. The start of a hand clears floating tips,
 * restores every level marker and resets both tip columns, and each advance hides the marker for
 * the level just passed. The main controller calls ShowRightTip, ShowLeftTipText, ShowTips and
 * ShowLightEffect through instance while scoring rows.
 */
using System.Collections.Generic;
using PlayerData;
using UnityEngine;
using UnityEngine.UI;

public class MulitSpriteToolUICtrl : MonoBehaviour
{
    public static MulitSpriteToolUICtrl instance = null;
    private MulitSpritePukerGameMianUICtrl _gameMain;

    private GameObject _tipPrefab;
    private Transform _tipTemp;
    private Transform _levelTips;
    private Transform _rightTipText;
    private Transform _leftTipText;
    private GameObject _lightEffect;
    private GameObject _levelName;


    private List<GameObject> _allTempTipObject = new List<GameObject>();

    private void Awake()
    {
        // Static access point used by the game controller. It is set in Awake, which runs before
        // any Start.
        instance = this;
        transform.Find("Home").GetComponent<Button>().onClick.AddListener(OnClickBackHome);
        _tipPrefab = transform.Find("Tips/TipPrefabas").gameObject;
        _levelTips = transform.Find("Tips/LevelTip");
        _tipTemp = transform.Find("Tips/TipTemp");
        _rightTipText = transform.Find("RightTipText");
        _leftTipText = transform.Find("LeftTipText");
        _lightEffect = transform.Find("Light").gameObject;
        _levelName = transform.Find("LevelName").gameObject;
        _tipPrefab.SetActive(false);
    }

    private void Start()
    {
        // The cast with as requires the active main controller to be a
        // MulitSpritePukerGameMianUICtrl. Otherwise _gameMain is null and the subscriptions below
        // throw.
        _gameMain = VideoPukerGameMainUICtrl.instance as MulitSpritePukerGameMianUICtrl;
        _gameMain.onPukerEndSpin += OnPukerEndStartSpin;
        _gameMain.onInNextLevel += OnPukerInNextLevel;
        _gameMain.onPukerStartSpin += OnPukerStartSpin;
        ResetRightText();
        InitLevelName();
    }

    private void InitLevelName()
    {
        Transform tText = _levelName.transform.Find("Text");
        tText.GetComponent<Text>().text = VideoPukerDataMannager.levelName;
    }

    public void ShowLevelName()
    {
    }

    public void HiddenLevelName()
    {
        _levelName.SetActive(false);
    }

    private void OnPukerStartSpin(int times)
    {
        if (times == 1)
        {
            ClearnTipItemObj();
            ShowLevelTip();
            ResetRightText();
            RestLeftTipText();
            HiddenLevelName();
        }
    }

    private void OnPukerEndStartSpin(int times)
    {
       
    }

    private void OnPukerInNextLevel(int level)
    {
        // level is the new row index, 1 to 3 as raised by the game controller, so marker level - 1
        // is hidden. Levels past the last marker are ignored.
        if (level - 1 >= _levelTips.childCount)
        {
            return;
        }
        _levelTips.GetChild(level - 1).gameObject.SetActive(false);
    }

    private void ShowLevelTip()
    {
        for (int i =0; i < _levelTips.childCount;i++ )
        {
            _levelTips.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void OnClickBackHome()
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click, false);
        SingleObject<SchudleManger>.instance.ClearAll();
        CloseGame();
    }

    public void CloseGame()
    {
        SingleObject<GameTypeMannager>.instance.OpenDating();
        PriteSlotPlayerDataMannager.ClearnLoadSprites();
        SingleObject<UIManager>.instance.Close(UIType.GameMain);
    }

   

    public void ShowRightTip(Vector3 startPos, int index,string tip)
    {
        // Indices without a matching slot are ignored.
        if(index >= _rightTipText.childCount)
        {
            return;
        }
        Transform tUI = _rightTipText.GetChild(index);
        tUI.Find("time").gameObject.SetActive(false);
        GameObject tTypeObj = tUI.Find("type").gameObject;
        GameObject tBackObh = tUI.Find("back").gameObject;
        tBackObh.SetActive(true);
        tTypeObj.SetActive(true);
        tTypeObj.transform.position = startPos;
        // The backing sits 5 local units above the label, converted to world space through
        // localToWorldRate.y.
        tBackObh.transform.position = startPos + new Vector3(0,5 * PlayerGlobalData.localToWorldRate.y,0);
        tTypeObj.GetComponent<Text>().text = tip.ToUpper();
        // Both labels scale in from zero over 0.3 s. After 1 s the backing hides and the label
        // slides back to its slot's local origin over 0.5 s.
        JianBianInterCtrl.JianBianByScale(tTypeObj, Vector3.zero, Vector3.one, 0.3f);
        JianBianInterCtrl.JianBianByScale(tBackObh, Vector3.zero, Vector3.one, 0.3f);

        SingleObject<SchudleManger>.instance.Schudle(()=>
        {
            tBackObh.SetActive(false);
            iTween.LocalMoveTo(tTypeObj,Vector3.zero, 0.5f);
        },1f);
    }

    public void ResetRightText()
    {
        // Returns every right slot to its idle state: time shown, type and back hidden.
        for (int i =0; i < _rightTipText.childCount; i++)
        {
            Transform tChild = _rightTipText.GetChild(i);
            tChild.Find("time").gameObject.SetActive(true);
            tChild.Find("type").gameObject.SetActive(false);
            tChild.Find("back").gameObject.SetActive(false);
        }
    }

    public void ShowLeftTipText(int index ,int cout)
    {
        // index must be a valid child of LeftTipText. Example: cout 15 on a row with multiplier 3
        // shows "WIN: 15" and "HAND TOTAL: 45".
        Transform tChild = _leftTipText.GetChild(index);
        tChild.Find("up").GetComponent<Text>().text = "WIN: "+cout;
        tChild.Find("low").GetComponent<Text>().text = "HAND TOTAL: "+cout* VideoPukerDataMannager.mulitSpriteTimeVlaues[index];
    }

    public void RestLeftTipText()
    {
        for (int i = 0; i < _leftTipText.childCount; i++)
        {
            Transform tChild = _leftTipText.GetChild(i);
            tChild.Find("up").GetComponent<Text>().text = "All Wins Pay";
            tChild.Find("low").GetComponent<Text>().text = "At This Level";
        }
    }


    public void ShowTips(Vector3 pos,string tip)
    {
        // The template stays inactive, so each clone is activated. It is parented with
        // worldPositionStays false, moved to world position pos, and tracked so ClearnTipItemObj
        // destroys it when the next hand starts.
        GameObject tObj = Instantiate(_tipPrefab);
        tObj.SetActive(true);
        tObj.transform.SetParent(_tipTemp, false);
        tObj.transform.position = pos;
        tObj.transform.Find("TipText").GetComponent<Text>().text = tip;
        JianBianInterCtrl.JianBianByScale(tObj, Vector3.zero,Vector3.one, 0.3f);
        _allTempTipObject.Add(tObj);

    }

    public void ClearnTipItemObj()
    {
        for(int i =0; i < _allTempTipObject.Count;i++)
        {
            Destroy(_allTempTipObject[i]);
        }
        _allTempTipObject.Clear();
    }


    public void ShowLightEffect(Vector3 pos)
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.multi_level, false);
        // The effect hides again after 1.5 s, the same delay the controller waits before dealing
        // the next row.
        _lightEffect.SetActive(true);
        _lightEffect.transform.position = pos;
        _lightEffect.transform.Find("Left").GetComponent<Animation>().Play();
        _lightEffect.transform.Find("Right").GetComponent<Animation>().Play();
        SingleObject<SchudleManger>.instance.Schudle(()=>
        {
            _lightEffect.SetActive(false);
        },1.5f);
    }
}
