/*
 * Plays one-shot fades and scale changes on a UI object. The start value is applied at once and
 * the animation runs to the end value. The callback comes from a timer set to the same duration,
 * not from the animation itself.
 */
using UnityEngine;
using Core.Singleton;
using UnityEngine.Events;

public class JianBianInterCtrl {

	public static void JianBianByAlpha(GameObject obj,float startAlpha = 0, float endAlpha = 1, float useTime = 1,UnityAction callback = null)
	{
		CanvasGroup can = obj.GetComponent<CanvasGroup> ();
		if (can == null) 
		{
			can =	obj.AddComponent<CanvasGroup> ();
		}
		can.alpha = startAlpha;
		ColorAnimation.OnlyCanvasGroup (obj, endAlpha, useTime, ColorAnimation.LoopType.None);
		SingleObject<SchudleManger>.instance.Schudle (() => {
			if (callback != null) {
				callback ();
			}
		}, useTime);
	}

	public static void JianBianByScale(GameObject obj,Vector3 startScale,Vector3 endScale,float useTime = 1,UnityAction callback = null)
	{
		obj.transform.localScale = startScale;
		iTween.LinerScaleTo (obj,endScale,useTime);
		SingleObject<SchudleManger>.instance.Schudle (() => {
			
			if (callback != null)
			{
				callback();
			}
			
		}, useTime, false, 0);
	}
}
