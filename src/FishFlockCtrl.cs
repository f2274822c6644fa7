/*
 * Hands the local positions of the configured target transforms to the FlockCtrl on the same
 * object as its targets and starts it moving; with no targets set, that component is left
 * untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishFlockCtrl : MonoBehaviour 
{
	//鱼群到目标点
	public Transform[] targetPoss;

	// Use this for initialization
	void Start () 
	{
		if (targetPoss == null || targetPoss.Length < 1)
		{
			return;
		}

		FlockCtrl ctrl = GetComponent<FlockCtrl>();
		List<Vector3> targets = new List<Vector3>();
		for (int i = 0; i < targetPoss.Length; i++) {
			targets.Add(targetPoss[i].localPosition);
		}
		ctrl.SetAllItems (null);
		ctrl.Sethead (-1);
		ctrl.targetPoss = targets.ToArray();
		ctrl.StartMove ();
	}

}
