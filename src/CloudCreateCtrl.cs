/*
 * Spawns decorative clouds under this object and drifts each one across the screen in a straight
 * line. The controller picks a random prefab, direction and duration, and Cloud places the object
 * just outside one side edge and tweens it to the other. A timer set to the same duration then
 * reports back, and the controller destroys the object and drops it from its list, which frees a
 * slot for the next spawn.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

class Cloud
{
	public Cloud(GameObject obj,int dir,float moveTime)
	{
		this.obj = obj;
		this.dir = dir; //0 左到右  1 右到左
		this.moveTime = moveTime;

	}

	public GameObject obj;

	public int dir;

	public float moveTime;

	public UnityAction<Cloud> onMoveFinish;

	private Vector3 starPos = Vector3.zero;

	private Vector3 endPos = Vector3.zero;

	public  void SartMove()
	{
		if (obj == null)
		{
			return;
		}
		obj.SetActive(true);
		// Despite the name this is a quarter of the screen height (top minus bottom). For example,
		// with top 640 and bottom -640 it is 320, so clouds start between y 0 and 480, in the
		// upper part of the screen.
		float offsetX = (CloudCreateCtrl.moveRect.x - CloudCreateCtrl.moveRect.y) / 4;
		if (dir == 0)
		{
			starPos = new Vector3(CloudCreateCtrl.moveRect.z - 100f, Random.Range(CloudCreateCtrl.moveRect.x - offsetX * 2, CloudCreateCtrl.moveRect.x - offsetX * 0.5f),0);
			endPos = new Vector3(CloudCreateCtrl.moveRect.w + 100f, starPos.y + Random.Range(-100,100), 0);
		}
		else
		{
			endPos = new Vector3(CloudCreateCtrl.moveRect.z - 100f, Random.Range(CloudCreateCtrl.moveRect.x - offsetX * 2, CloudCreateCtrl.moveRect.x - offsetX * 0.5f),0);
			starPos = new Vector3(CloudCreateCtrl.moveRect.w + 100f, endPos.y + Random.Range(-100,100), 0);
		}

		obj.transform.localPosition = starPos;
		iTween.LinerLocalMoveTo(obj,endPos,moveTime);

		if (onMoveFinish != null)
		{
			SchudleManger.instance.Schudle(()=>{

				onMoveFinish(this);

			},moveTime);
		}
	}
}

public class CloudCreateCtrl : MonoBehaviour {

	/// <summary>
	/// x is the top edge, y the bottom, z the left and w the right, all in this object's local
	/// space; it is worked out once and then reused by every instance.
	/// </summary>
	public static Vector4 moveRect = Vector4.zero;

	public GameObject[] cloudPrefabs;

	public int cloudMaxCount = 2;

	public float createInterval = 2;

	public float maxMoveTime = 10;

	public float minMoveTime = 5;

	private float lastCreateInterval = 0;

	private bool isCanDo = true;

	//云的对象
	private List<Cloud> _allClouds = new List<Cloud>();
	
	// Use this for initialization
	void Start ()
	{
		if (moveRect == Vector4.zero)
		{
			Vector3 starPos = transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 1)));
			Vector3 endPos = transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 1)));
			moveRect = new Vector4(endPos.y,starPos.y,starPos.x,endPos.x);
		}

		if (cloudPrefabs == null || cloudPrefabs.Length < 1)
		{
			isCanDo = false;
			return;
		}
		DoCreateCloud ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!isCanDo)
		{
			return;
		}
		lastCreateInterval += Time.deltaTime;

		// The timer keeps counting while the list is full, so a new cloud appears on the first
		// frame a slot frees up.
		if (_allClouds.Count < cloudMaxCount && lastCreateInterval > createInterval)
		{
			lastCreateInterval = 0;
			DoCreateCloud();
		}
	}

	private void DoCreateCloud()
	{
		GameObject prefab = cloudPrefabs[Random.Range(0,cloudPrefabs.Length)];
		GameObject obj = GameObject.Instantiate(prefab) as GameObject;

		obj.transform.SetParent(transform,false);

		Cloud cloud = new Cloud(obj,Random.Range(0,2),Random.Range(minMoveTime,maxMoveTime)); 
		cloud.onMoveFinish = OnCludMoveFinish;
		cloud.SartMove();
		_allClouds.Add(cloud);
	}

	private void OnCludMoveFinish(Cloud cloud)
	{
		if (cloud != null)
		{
			GameObject.Destroy(cloud.obj);
			_allClouds.Remove(cloud);
		}
	}
}
