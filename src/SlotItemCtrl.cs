/*
 * Drives one visible slot symbol, keeping the cell's logical type and reel position and swapping
 * the sprite on its Icon child. Awake must run before the other members, since it finds the
 * IconCtrl child, its Icon image and that image's Animation by name. Sprites come from
 * PriteSlotPlayerDataMannager.GetSpriteByMylitSprite, using a folder chosen by type and a file
 * name mapped from the type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SlotItemCtrl : MonoBehaviour {

    public GameObject iconObj
    {
        get
        {
            return m_Icon.gameObject;
        }
    }

    private Image m_Icon;
    private Transform m_IconCtrl;
    public SlotItemType itemType = SlotItemType.None;
    public int posIndex;
    public Animation iconAnimation;
    public bool isRewardItem = false;
    private void Awake()
    {
        m_IconCtrl = transform.Find("IconCtrl");
        m_Icon = m_IconCtrl.Find("Icon").GetComponent<Image>();
        iconAnimation = m_Icon.GetComponent<Animation>();
    }

    /// <summary>
    /// With isChangeIocn false only itemType changes and the sprite stays, so the icon shown and
    /// the logical type can differ.
    /// </summary>
    public void ChangeType(SlotItemType type,bool isChangeIocn = true)
    {
        itemType = type;
        if (isChangeIocn)
        {
            m_Icon.sprite = LoadSpriteByItemType(type);
            m_Icon.SetNativeSize();
        }
    }

    public void SetIconLocalpos(Vector3 pos)
    {
		m_IconCtrl.localPosition = pos;
    }

    public void PlayWinAnimation()
    {
        iconAnimation.OrderPlay("Win");
    }

    public void StopWinAnimation()
    {
        iconAnimation.Stop("Win", true);
    }

    /// <summary>
    /// None returns a null sprite; otherwise the path is folder + name, so GoldBox gives
    /// CommonSpirtePaht + "targetAtlas/goldbox".
    /// </summary>
    public static Sprite LoadSpriteByItemType(SlotItemType type)
    {
        if (type == SlotItemType.None)
            return null;

        string spriteName = ItemTypeToSpriteName(type);
        spriteName = GetIconPaht(type) + spriteName;
		return PriteSlotPlayerDataMannager.GetSpriteByMylitSprite (spriteName);
    }

	public static string GetIconPaht(SlotItemType type)
	{
		if (type == SlotItemType.None)
			return string.Empty;

		// The four special symbols share the common atlas folder; every other type comes from the
		// current level's folder, keyed by PlayerGlobalData.GetGameIndex(-1).
		switch(type)
		{
		case SlotItemType.GoldBox:
			return PriteSlotPlayerDataMannager.CommonSpirtePaht+"targetAtlas/";
		case SlotItemType.GoldMap:
			return PriteSlotPlayerDataMannager.CommonSpirtePaht+"targetAtlas/";
		case SlotItemType.BoundsDiamon:
			return PriteSlotPlayerDataMannager.CommonSpirtePaht+"targetAtlas/";
		case SlotItemType.BigWinIcon:
			return PriteSlotPlayerDataMannager.CommonSpirtePaht+"targetAtlas/";
		default:
			return PriteSlotPlayerDataMannager.LevelSpritePath + PlayerGlobalData.GetGameIndex(-1)+"/targetAtlas/";
		}
	}

	private static string ItemTypeToSpriteName(SlotItemType type)
	{
		if (type == SlotItemType.None)
			return string.Empty;

		switch (type) {
		case SlotItemType.EveryThing:
			return "wild";
		case SlotItemType.GoldBox:
			return "goldbox";
		case SlotItemType.GoldMap:
			return "goldmap";
		case SlotItemType.BoundsDiamon:
			return "bounsdiamon";

		case SlotItemType.BoundGame:
			return "bouns";
		case SlotItemType.Scatter:
			return "scatter";
		case SlotItemType.BigWinIcon:
			return "bigwin";
		// Ordinary icons use their lowercased enum name, so Icon9 becomes icon9.
		default:
			return type.ToString ().ToLower();
		}
	}

    /// <summary>
    /// Returns a new list, empty for null or empty input, keeping source order.
    /// </summary>
    public static List<SlotItemCtrl> GetSlotCtrlByType(List<SlotItemCtrl> srouce,SlotItemType type)
    {
        List<SlotItemCtrl> otherCtrl = new List<SlotItemCtrl>();
            
        if (srouce == null || srouce.Count < 1)
            return otherCtrl;
        
        for(int i = 0;i < srouce.Count;i++)
        {
            if(srouce[i].itemType == type)
            {
                otherCtrl.Add(srouce[i]);
            
            }
        }

        return otherCtrl;
    }

}
