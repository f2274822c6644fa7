/*
 * Builds and drives a pay-table panel whose rows are bet levels and whose columns are hand types.
 * Awake caches the children under "Content" and wires the close button. Start clones template rows
 * and cells from the data arrays in VideoPukerDataMannager, then hides the panel, so it appears
 * only through ShowUI. Clicking a row stores its bet level in
 * VideoPukerDataMannager.nowBreauceTimes, moves the BetBack marker onto that row and raises
 * onChangeBet.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class MulitPukerRulerUICtrl : MonoBehaviour
{
    public static MulitPukerRulerUICtrl instance = null;
    Transform _betBack;
    Transform _hightLine;
    Transform _headTitles;
    Transform _rewardGird;
    Transform _content;
    /// <summary>
    /// Cloned rows in creation order. Index 0 is bet level 1, and ShowPurpleBack indexes into this
    /// list.
    /// </summary>
    List<GameObject> _reardGridLines = new List<GameObject>();
    public UnityAction onChangeBet;
    void Awake()
    {
        instance = this;
        _content = transform.Find("Content");
        _betBack = _content.Find("BetBack");
        _hightLine = _content.Find("HightLine");
        _headTitles = _content.Find("Heads");
        _rewardGird = _content.Find("Gird");
        _content.Find("Close").GetComponent<Button>().onClick.AddListener(OnCloseUI);
        _hightLine.gameObject.SetActive(false);

        
    }
    // Use this for initialization
    void Start()
    {
        // The grid is built before the heads, and only after that is the panel deactivated, so
        // both are filled in before it is first shown.
        CreateRewardGrid();
        CreateHeadTitle();
        gameObject.SetActive(false);
    }
    void CreateRewardGrid() {
        // Child 0 of the grid is the row template, and its child 0 is the cell template. The cell
        // template is resized in place, so every clone inherits the new size.
        GameObject gridLineTemp = _rewardGird.GetChild(0).gameObject;
        GameObject lineTextTemp = GetRewardTextPrefab( gridLineTemp.transform.GetChild(0).gameObject);
        // The templates are hidden rather than destroyed. Each cloned row therefore also carries a
        // hidden copy of the cell template as its first child, ahead of the cells added below.
        gridLineTemp.SetActive(false);
        lineTextTemp.SetActive(false);

        for (int i = 0; i < 5; i++) {
            // A per-iteration copy is captured so that each row's listener reports its own index
            // and not the final value of i.
            int tempIndex = i;
            GameObject girdLine = GameObject.Instantiate(gridLineTemp);
            girdLine.SetActive(true);
            girdLine.transform.SetParent(_rewardGird, false);
            girdLine.GetComponent<Button>().onClick.AddListener(()=> {
                OnSelectTimes(tempIndex);
            });
            // Columns are added from the last array entry to the first, so the row reads in
            // reverse array order. CreateHeadTitle uses the same order so the heads line up.
            for (int j= VideoPukerDataMannager.pukerTypeToTimes.Length-1; j >=0;j-- ) {
                GameObject lineText = GameObject.Instantiate(lineTextTemp);
                lineText.SetActive(true);
                lineText.transform.SetParent(girdLine.transform, false);
                // Rows 0 to 3 show the base multiplier times the bet level. If an entry is 250,
                // row 2 shows 750. Row 4 uses the separate specilTypeToTimes table instead.
                if (i == 4) {
                    lineText.GetComponent<Text>().text = "" + VideoPukerDataMannager.specilTypeToTimes[j];
                }
                else {
                    lineText.GetComponent<Text>().text = "" + (VideoPukerDataMannager.pukerTypeToTimes[j] * (i + 1));
                }
                // Above play level 42, every cell gets a "+20%" suffix appended to its number.
                if (PlayerGlobalData.gameNowPlayLevel >42) {
                    lineText.GetComponent<Text>().text += "+20%";
                }
            }
            _reardGridLines.Add(girdLine);
        }
    }

    /// <summary>
    /// With 12 or more hand types, the template is shrunk to height 30 and font size 27 so all
    /// columns fit. The same object is returned either way.
    /// </summary>
    GameObject GetRewardTextPrefab(GameObject rwardTextPrefa) {
        if (VideoPukerDataMannager.pukerTypeToTimes.Length < 12) {
            return rwardTextPrefa;
        }
        RectTransform textRect = rwardTextPrefa.GetComponent<RectTransform>();
        Vector2 textRectSize =  textRect.sizeDelta;
        textRectSize.y = 30;
        textRect.sizeDelta = textRectSize;
        rwardTextPrefa.GetComponent<Text>().fontSize = 27;
        return rwardTextPrefa;
    }

    void OnSelectTimes(int index) {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        // Row index 0 becomes bet level 1. This value is later read back by ShowUI as
        // nowBreauceTimes - 1.
        VideoPukerDataMannager.nowBreauceTimes = index + 1;
        ShowPurpleBack(index);
        if (onChangeBet!=null) {
            onChangeBet();
        }

    }



    void CreateHeadTitle() {
        GameObject headTextTemp = GetRewardTextPrefab( _headTitles.GetChild(0).gameObject);
        headTextTemp.SetActive(false);
        for (int i= VideoPukerDataMannager.pukersTypeTimesNames.Length -1; i >= 0; i--) {
            GameObject headText = GameObject.Instantiate(headTextTemp);
            headText.SetActive(true);
            headText.transform.SetParent(_headTitles, false);
            headText.GetComponent<Text>().text = VideoPukerDataMannager.pukersTypeTimesNames[i].ToUpper();
        }
    }

    public void ShowPurpleBack(int index) {
        // Out-of-range indices are ignored. This covers a stored bet level of 0 (index -1) and
        // calls made before the rows exist.
        if (index < 0 || index >= _reardGridLines.Count)
        {
            return;
        }
        Vector3 targetPos = _reardGridLines[index].transform.position;
        _betBack.gameObject.SetActive(true);
        _betBack.position = targetPos;
    }

    public void ShowUI() {
        gameObject.SetActive(true);
        // The marker is repositioned in a callback passed to Schudle with 0.2, while the content
        // scales from zero to full size over 0.3.
        SingleObject<SchudleManger>.instance.Schudle(() =>
        {
            ShowPurpleBack(VideoPukerDataMannager.nowBreauceTimes-1);
        }, 0.2f);
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.zero, Vector3.one, 0.3f, null);
    }

    public void OnCloseUI() {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.click);
        // The panel is deactivated only in the scale-out completion callback, so the close
        // animation finishes first.
        JianBianInterCtrl.JianBianByScale(_content.gameObject, Vector3.one, Vector3.zero, 0.3f,()=> {
            gameObject.SetActive(false);
        });
    }

    
}
