/*
 * Manages one row of video poker cards, each a VideoPukerPukerCtrl, and applies commands to the
 * whole row or to single cards. A card counts as held when its selected flag is set.
 * GetNeedChangePuker returns the cards that are not held, and the flip and callback-driven redraw
 * methods act only on that subset. New card values come from the onPukerNeedChangePukerNumer
 * callback or from a given array, and GetRewardTimes passes every card number to
 * VideoPokerManager.GetTypeTimes to score the hand. Hold changes on any created card are forwarded
 * through onPukerSelectStateChnage with its 0-based position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PukerListCtrl : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Called with this row and a card's 1-based id; returns the new card number for that card.
    /// </summary>
    public Func<PukerListCtrl, int, int> onPukerNeedChangePukerNumer;
    /// <summary>
    /// Raised with this row and the 0-based index of the card whose hold state changed.
    /// </summary>
    public UnityAction<PukerListCtrl, int> onPukerSelectStateChnage;

    private List<VideoPukerPukerCtrl> pukerCtrls = new List<VideoPukerPukerCtrl>();
    private GameObject _pukerPrefabs;

    public VideoPukerPukerCtrl this[int index]
    {
        get
        {
            // Out-of-range indexes return null instead of throwing.
            if (index < 0 || index >= pukerCtrls.Count)
            {
                return null;
            }
            return pukerCtrls[index];
        }
    }

    private void Awake()
    {
    }

    public void CreatePuker(int count)
    {
        // Child 0 is the card template; it is hidden but stays a child, while the clones get ids 1
        // to count in creation order.
        _pukerPrefabs = transform.GetChild(0).gameObject;
        _pukerPrefabs.SetActive(false);
        for (int i = 0; i < count; i++)
        {
            GameObject pukerObj = GameObject.Instantiate(_pukerPrefabs);
            pukerObj.SetActive(true);
            pukerObj.transform.SetParent(transform, false);
            VideoPukerPukerCtrl pukerCtrl = pukerObj.GetComponent<VideoPukerPukerCtrl>();
            if (pukerCtrl == null)
            {
                pukerCtrl = pukerObj.AddComponent<VideoPukerPukerCtrl>();
            }
            pukerCtrl.onSelectChange += OnPukerHoldChange;
            pukerCtrl.id = i + 1;
            pukerCtrls.Add(pukerCtrl);
        }
    }

    public void AddSelfChildPukers(bool isClean = true)
    {
        // Collects every child, active or not, and a child without a VideoPukerPukerCtrl adds a
        // null entry. With isClean false the children are appended to the existing list, so
        // repeated calls add them again.
        if (isClean)
        {
            pukerCtrls.Clear();
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            pukerCtrls.Add(transform.GetChild(i).GetComponent<VideoPukerPukerCtrl>());
        }
    }
    public void ClearnAllPukerSelect(bool isSlect = false)
    {
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            pukerCtrls[i].SetSelect(isSlect);
        }
    }

    public void ShowPukersFace(float speed = 1.0f, float daley = -1.0f)
    {
        List<VideoPukerPukerCtrl> needChangeCtrls = GetNeedChangePuker();
        // -1 means every card that is not held flips at once. Any other value staggers them, with
        // card n of the subset starting after daley * n seconds; for example, daley 0.1 with three
        // cards gives 0, 0.1 and 0.2.
        if (daley == -1.0f)
        {
            for (int i = 0; i < needChangeCtrls.Count; i++)
            {
                needChangeCtrls[i].ShowFace(speed);
            }
        }
        else
        {
            for (int i = 0; i < needChangeCtrls.Count; i++)
            {
                int tempIndex = i;
                SingleObject<SchudleManger>.instance.Schudle(delegate
                {
                    needChangeCtrls[tempIndex].ShowFace(speed);
                }, daley * tempIndex);
            }
        }
    }

    public void ShowPukersBack(float speed = 1.0f)
    {
        List<VideoPukerPukerCtrl> needChangeCtrls = GetNeedChangePuker();
        for (int i = 0; i < needChangeCtrls.Count; i++)
        {
            needChangeCtrls[i].ShowBack(speed);
        }
    }

    public void SetBackAndFace(bool isBack)
    {
        var needChangeCtrls = GetNeedChangePuker();
        for (int i = 0; i < needChangeCtrls.Count; i++)
        {
            needChangeCtrls[i].SetBackAndFace(isBack);
        }
    }

    public int GetNeedChangePukerCount()
    {
        return GetNeedChangePuker().Count;
    }

    /// <summary>
    /// Builds a new list on each call, in row order, holding only cards whose selected flag is
    /// false.
    /// </summary>
    public List<VideoPukerPukerCtrl> GetNeedChangePuker()
    {
        List<VideoPukerPukerCtrl> needChangePukers = new List<VideoPukerPukerCtrl>();
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            if (!pukerCtrls[i].selected)
            {
                needChangePukers.Add(pukerCtrls[i]);
            }
        }
        return needChangePukers;
    }

    public int GetRewardTimes()
    {
        List<int> pukerNumbers = new List<int>();
        string numberStr = string.Empty;
        // Scores all cards, held or not, in row order.
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            pukerNumbers.Add(pukerCtrls[i].pukerNumber);
            numberStr += pukerCtrls[i].pukerNumber + ",";
        }
        Debug.Log("now puker is: [ " + numberStr + " ]");
        return VideoPokerManager.GetTypeTimes(pukerNumbers.ToArray());
    }

    public int[] GetPukerNumbers()
    {
        int[] numbers = new int[pukerCtrls.Count];
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            numbers[i] = pukerCtrls[i].pukerNumber;
        }
        return numbers;
    }

    public void ReSetPukerNumber()
    {
        // Without the callback no card changes.
        if (onPukerNeedChangePukerNumer == null)
        {
            return;
        }
        List<VideoPukerPukerCtrl> needChangePukers = GetNeedChangePuker();
        for (int i = 0; i < needChangePukers.Count; i++)
        {
            // The callback gets the card's 1-based id, not its position in the subset of cards
            // that are not held.
            int randomNormlaPuker = onPukerNeedChangePukerNumer(this, needChangePukers[i].id);
            needChangePukers[i].SetPuker(randomNormlaPuker);
        }
    }

    public void ReSetPukerNumber(int[] pukers)
    {
        // The array must match the row length exactly, otherwise nothing changes; unlike the
        // callback overload, this also overwrites held cards.
        if (pukers.Length != pukerCtrls.Count)
        {
            return;
        }
        for (int i = 0; i < pukers.Length; i++)
        {
            pukerCtrls[i].SetPuker(pukers[i]);
        }
    }

    public void ShowPukerByIndex(int index, bool isBack = false, float speed = 1.0f)
    {
        if (index < 0 || index >= pukerCtrls.Count)
        {
            return;
        }
        if (isBack)
        {
            pukerCtrls[index].ShowBack(speed);
        }
        else
        {
            pukerCtrls[index].ShowFace(speed);
        }
    }

    public void SetPukerCanSelect(bool canSelect, int index = -1)
    {
        // -1 applies to every card; any other index goes straight to the list and must be in
        // range.
        if (index != -1)
        {
            pukerCtrls[index].SetPukerCanSelect(canSelect);
        }
        else
        {
            for (int i = 0; i < pukerCtrls.Count; i++)
            {
                pukerCtrls[i].SetPukerCanSelect(canSelect);
            }
        }
    }

    public void ShowHiddenPukerSelectMark(bool isHidden, int index = -1)
    {
        if (index != -1)
        {
            pukerCtrls[index].SetPukerMarkShowAndHidden(isHidden);
        }
        else
        {
            for (int i = 0; i < pukerCtrls.Count; i++)
            {
                pukerCtrls[i].SetPukerMarkShowAndHidden(isHidden);
            }
        }
    }

    public void SetDounblePuker(int[] pukers)
    {
        // Reads one entry per card, so pukers needs at least as many entries as the row; held
        // cards are overwritten too.
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            pukerCtrls[i].SetPuker(pukers[i]);
        }
    }

    public void ChangePukerBack(Sprite sprite)
    {
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            pukerCtrls[i].ChangeBackSprite(sprite);
        }
    }

    public void SetPukerColor(Color color)
    {
        for (int i = 0; i < pukerCtrls.Count; i++)
        {
            pukerCtrls[i].SetPukerColor(color);
        }
    }

    private void OnPukerHoldChange(VideoPukerPukerCtrl pukerCtrl)
    {
        if (onPukerSelectStateChnage != null)
        {
            // Card ids are 1-based, so id 1 is reported as index 0.
            onPukerSelectStateChnage(this, pukerCtrl.id - 1);
        }
    }
}
