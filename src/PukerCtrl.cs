/*
 * Serves as the base for a playing card with a back child, a face child and one flip animation
 * clip. Subclasses supply face sprites through LoadSprite and extra setup through ChildAwake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PukerCtrl : MonoBehaviour
{
    public int id;
    public int pukerNumber = 11;
    protected Image _pukerSprite;
    protected Animation _pukerRotationAnimation;
    protected GameObject _pukerBack;

    private void Awake()
    {
        _pukerBack = transform.Find("Back").gameObject;
        _pukerSprite = transform.Find("Face").GetComponent<Image>();
        _pukerRotationAnimation = GetComponent<Animation>();
        // Runs after the shared parts are found, so subclasses can use them.
        ChildAwake();
    }

    protected virtual void ChildAwake()
    {
    }

    public void ShowBack(float speed = 1)
    {
        AnimationClip pukerAni = _pukerRotationAnimation.clip;
        AnimationState state = _pukerRotationAnimation[pukerAni.name];
        // Plays the same clip backwards from its end, so one clip serves both flips.
        state.speed = -speed;
        state.time = pukerAni.length;
        _pukerRotationAnimation.Play();
    }

    public void ShowFace(float speed = 1)
    {
        SingleObject<SoundManager>.instance.PlayVideoPukerSound(SoundType.card_flip);

        AnimationClip pukerAni = _pukerRotationAnimation.clip;
        AnimationState state = _pukerRotationAnimation[pukerAni.name];
        state.speed = speed;
        state.time = 0;
        _pukerRotationAnimation.Play();
    }

    public void SetBackAndFace(bool isback)
    {
        _pukerBack.SetActive(isback);
        // Switches at once, with no animation.
        _pukerSprite.gameObject.SetActive(!isback);
    }

    public void SetPuker(int puker)
    {
        // The base returns null, and a null overrideSprite leaves the Image showing its own
        // sprite.
        Sprite sprite = LoadSprite(puker);
        _pukerSprite.overrideSprite = sprite;
        pukerNumber = puker;
    }

    public virtual Sprite LoadSprite(int puker)
    {
        return null;
    }

    public void ChangeBackSprite(Sprite sprite)
    {
        _pukerBack.GetComponent<Image>().sprite = sprite;
    }
}
