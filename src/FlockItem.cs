/*
 * Moves one fish at a constant velocity in local space. As head it travels to a target and reports
 * arrival; as follower it copies the head's velocity, rotation and scale after a delay.
 * ChangeTarget sets the velocity and facing and raises onMoveStateChange. Followers subscribed
 * through ListenHead receive this in OnHeadChangeState and schedule the copy reactionTime seconds
 * later through SchudleManger. Update moves the fish only while isCanMove is true.
 */
using UnityEngine;
using UnityEngine.Events;

public class FlockItem : MonoBehaviour {
    
	public enum FlockItemType{  //定义了 类素属性，头、跟随者、无

        Head,
        Follow,
        None
    }

    public int id;

    public FlockItemType type = FlockItemType.None;

    public FlockItem head;    //集群

    public bool isCheckArriedTarget = true;  //是否检测 到达目的

    public bool isCanMove;    //是否可以移动

    public Vector3 speed = Vector3.zero;   //速度

    public float rotationSpeed = 1;        //旋转速度

    public Vector3 target = Vector3.zero;  //目标位置

    public float reactionTime;             //反应时间

    public UnityAction<FlockItem> onArrivedTarget,onMoveStateChange;  //定义了 到达目标事件 移动状态改变事件


    void Start () {
        if (type == FlockItemType.Follow)
        {
            // Followers never test for arrival; they only mirror the head's motion.
            isCheckArriedTarget = false;
        }
        
    }
    void Update () {

        if (!isCanMove)
        {
            return;
        }

		// Arrives when the remaining squared distance is smaller than this frame's squared step.
		// Example: 0.3 away, speed 5 and dt 0.1 give 0.09 - 0.25 < 0. The fish then stops without
		// snapping to the target, and the test fires every frame until the target changes.
		if(isCheckArriedTarget && ((target-transform.localPosition).sqrMagnitude - 
            (speed*Time.deltaTime).sqrMagnitude <= 0)){  //和当前轨迹比，离目标越近则 sqrMagnitude 越小

			if (onArrivedTarget != null) {
				onArrivedTarget (this);
			}

			return;
		}

		transform.localPosition += speed*Time.deltaTime;   //根据速度更改当前坐标
    }

    //头的状态改变
    void OnHeadChangeState(FlockItem HeadItem){

		// The lambda reads HeadItem when it runs, so it copies the head's state reactionTime
		// seconds later, not the state at the moment of the change.
		SingleObject<SchudleManger>.instance.Schudle (() => {  //使用单例类获取定时器

			speed = HeadItem.speed;
			transform.localRotation = HeadItem.transform.localRotation; //头的方向 改变
			transform.localScale = HeadItem.transform.localScale;
		}, reactionTime);

    }


    /// <summary>
    /// 改变目标，溜达开始移动 传入 目标坐标  和消耗的时间
    /// </summary>
    /// <param name="useTime">消耗的时间</param>
    public void ChangeTarget(Vector3 target, float useTime) {
        this.target = target;
		// Constant velocity that covers the gap in useTime seconds. Example: from (0,0) to (6,0)
		// in 3 s gives a speed of (2,0).
		speed = (target -transform.localPosition)/useTime; //速度 = (目标点 - 当前坐标) / 消耗时间
        //自身的朝向
        if (target.x - transform.localPosition.x > 0) {  //如果 目标点和现在位置大
            //如果目标 x 位置 大于 当前 x 位置
            transform.localScale = new Vector3(-1, 1, 1);

            //transform.right:返回世界空间中的红色轴向量(只读)
            transform.right =transform.parent. TransformDirection((target - transform.localPosition).normalized);    //TransformDirection将 方向 从 本地空间 变换到 世界空间
        } else {      //如果 目标点和现在位置不大，则 方向相反 
            transform.localScale = Vector3.one;
            transform.right = transform.parent.TransformDirection(-(target - transform.localPosition).normalized);
        }

        if (onMoveStateChange != null) {
            onMoveStateChange(this);
        }
    }
    /// <summary>
    /// 来自头item的移动变化 因为他是跟着头跟着 head 改变的
    /// </summary>
    public void ListenHead() {
        if (head != null) {
            head.onMoveStateChange += OnHeadChangeState;
        }
    }
    /// <summary>
    /// 移出头部监听
    /// </summary>
    public void RemoveListen() {
        if (head != null) {
            head.onMoveStateChange -= OnHeadChangeState;
        }
    }
    /// <summary>
    /// 设置鱼类为 跟随类
    /// </summary>
    /// <param name="headItem">头 鱼.</param>
    /// <param name="chckArrive">是否 检查到达</param>
    public void SetToFollow(FlockItem headItem = null, bool chckArrive = false) {
        type = FlockItemType.Follow; //将鱼改变为 跟随者鱼 类型
        // Clearing this drops any followers that were listening while this item was head.
        onMoveStateChange = null;  //移动状态改变回调为 null
        onArrivedTarget = null;    //到达目标回调为 null
        isCheckArriedTarget = chckArrive; //否 检测到达目的
        head = headItem;
        ListenHead();
    }

    /// <summary>
    /// 设置字类型 为 头
    /// </summary>
    /// <param name="onArrivedTarget">On arrived target.</param>
    public void SetTopHead(UnityAction<FlockItem> onArrivedTarget = null) {
        type = FlockItemType.Head;
        isCheckArriedTarget = true;
        this.onArrivedTarget = onArrivedTarget;
    }
    /// <summary>
    /// 改变集群中 某鱼的 头部
    /// </summary>
    /// <param name="headItem">Head item.</param>
    public void ChangeHead(FlockItem headItem) {
        if (headItem == null) {
            return;
        }
        RemoveListen();
        head = headItem;

        //改变状态的 反应时间 为 从 现在的头位置的向量 - 鱼自身位置的向量 的无符号长度 得除 2
        reactionTime = (headItem.transform.position - transform.position).magnitude/2;
        ListenHead();
    }
}
