/*
 * Rotates a wheel of equal slices around z and reports which slice sits at its current angle.
 * SpinWheel runs two tweens, first three constant-rate turns and then an eased stop on the target
 * slice, after which the stored callback fires. ShowType switches between the Fire and Ice
 * artwork.
 */
using UnityEngine;
using UnityEngine.Events;

public class WheelCtrl : MonoBehaviour
{
	private Transform  _background;
    private Transform _wheelBackground;
    private Transform _wheelContent;
    private UnityEngine.Events.UnityAction _onSpinFinish;

	private void Awake()
	{
		_background = transform.Find("BackGround");
		_wheelBackground = transform.Find("Wheel/Wheelback");
        _wheelContent = transform.Find("Wheel/WheelContent");
    }

	public int GetWheelIndex(int count)
	{
		var wheelRotation = _wheelContent.localRotation;
		float rotationz = wheelRotation.eulerAngles.z;
		float average = 360f / count;
		// Example: a count of 16 gives 22.5° slices, and z = 100° gives floor(4.44) = 4.
		int index = Mathf.FloorToInt(rotationz / average);
		return index;
	}

	public void SpinWheel(int allCount, int targetIndex, float time, UnityAction finishcallback = null)
	{
		_onSpinFinish = finishcallback;
		float startRotationz = _wheelContent.localRotation.eulerAngles.z;
		// 1080° is exactly three turns, so the second phase can start from the same
		// startRotationz.
		SampleTweenVaule.FloatTween(this, 0, 1080, time / 2f, (float va) =>
		{
			_wheelContent.localRotation = Quaternion.Euler(new Vector3(0,0,startRotationz - va));
		},  () =>
		{
			float speed = 1080 / (time / 2f);
			float runTime = (time / 2f);
			DoRuceSpeed(speed, allCount, targetIndex, startRotationz, runTime);
		});
	}
	private void DoRuceSpeed(float speed, int allcount, int targetIndex, float nowRotationz, float time)
	{
		float average = 360f / (float)allcount;
		float target = (average * targetIndex);
		// The extra 360 adds one full turn. Example: 16 slices, index 5, start 0 give target 112.5
		// and distance 247.5 + 360 = 607.5, ending at -607.5, which is 112.5 modulo 360.
		float distance = GetDistance(target, nowRotationz) + 360;
		SampleTweenVaule.FloatTween(this, 0, 1, time, (float t) =>
		{
			// Ease-out: 1 - (1 - t)² covers the distance quickly at first and slows to a stop at t
			// = 1.
			float printDistance = distance - (distance * (1 - t) * (1 - t));
			_wheelContent.localRotation = Quaternion.Euler(new Vector3(0, 0, nowRotationz - printDistance));
		}, () =>
		{
			if (_onSpinFinish != null)
			{
				_onSpinFinish();
			}
		});
	}
	private float GetDistance(float target, float now)
	{
		// Returns the amount of decreasing-z rotation from now to target, which lies in [0, 360)
		// for angles in that range.
		if (now < target)
		{
			return 360f - (target - now);
		}
		return now - target;
	}

	public void Rest()
	{
		_wheelContent.localRotation = Quaternion.Euler(Vector3.zero);
	}

	public void SetIndex(int allcount, int index)
	{
		float average = 360f / allcount;
		float target = (average * index);
		// Snaps straight to the slice's angle with no tween.
		_wheelContent.localRotation = Quaternion.Euler(new Vector3(0, 0, target));
	}
    public void ShowType(int type)
	{
		gameObject.SetActive(true);
		string targetname = "Fire";
		// Type 2 selects Ice; any other value selects Fire.
		if (type == 2)
		{
			targetname = "Ice";
		}
		string othername = targetname == "Ice" ? "Fire" : "Ice";
		_background.Find(othername).gameObject.SetActive(false);
		_wheelBackground.Find(othername).gameObject.SetActive(false);
		_background.Find(targetname).gameObject.SetActive(true);
		_wheelBackground.Find(targetname).gameObject.SetActive(true);
	}
}
