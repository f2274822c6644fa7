/*
 * On Awake, sets the child Lamp/Light image's sprite, loaded through ResourceManager from the
 * LampLight folder.
 */
using UnityEngine;
using UnityEngine.UI;

public class Befoline : MonoBehaviour {
    public GameObject lamp;
    /// <summary>
    /// Appended to the sprite's file name, so 1 loads light1.
    /// </summary>
    public int index = 1;

	// Use this for initialization
	void Awake () {
        lamp = transform.Find("Lamp/Light").gameObject;
        lamp.GetComponent<Image>().sprite = SingleObject<ResourceManager>.instance.LoadAsset<Sprite>("Light",
                    PriteSlotPlayerDataMannager.SpritePath + "LampLight/light" + index.ToString());
	}
}
