/*
 * Moves obj through the local positions in path, taking a random time between timeRange.x and
 * timeRange.y for each leg. It turns obj so its right axis points back against the direction of
 * travel. Once stops at the last point, Loop walks back and forth, and Rest jumps back to the
 * first point.
 */
using UnityEngine;

public class MoveByPath : MonoBehaviour
{
    public enum MoveType { Once, Loop, Rest }

    public Transform[] path;
    public Transform obj;
    public Vector2 timeRange = new Vector2(3, 5);
    public MoveType moveType = MoveType.Loop;

    /// <summary>
    /// Starts at 1, so the first leg heads for path[1].
    /// </summary>
    private int _nowPosIndex = 1;
    private int _moveIndexState = 0;
    private bool isCanMove = true;

    private Vector3 _nowTarget = Vector3.zero;
    private Vector3 _nowSpeed = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        if (path == null || path.Length < 1)
        {
            isCanMove = false;
            return;
        }
        OnArrivedTarget();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCanMove)
        {
            return;
        }

        if ((_nowTarget - obj.localPosition).sqrMagnitude - (_nowSpeed * Time.deltaTime).sqrMagnitude <= 0)
        {
            // Nothing snaps obj to the target: the next leg starts from wherever obj stopped.
            OnArrivedTarget();
            return;
        }
        obj.localPosition += _nowSpeed * Time.deltaTime;
    }

    private void OnArrivedTarget()
    {
        if (path == null || path.Length < 1)
        {
            return;
        }

        if (_nowPosIndex == path.Length)
        {
            if (moveType == MoveType.Once)
            {
                isCanMove = false;
                return;
            }
            if (moveType == MoveType.Loop)
            {
                // Trace with four points: targets 1, 2 and 3, then index 4 becomes 2 going down,
                // then 1 and 0, and at -1 it resets to 1 going up.
                _nowPosIndex = path.Length - 2;
                _moveIndexState = 1;
            }
            if (moveType == MoveType.Rest)
            {
                _nowPosIndex = 0;
            }
        }

        if (_nowPosIndex < 0)
        {
            _nowPosIndex = path.Length > 1 ? 1 : 0;
            _moveIndexState = 0;
        }

        _nowTarget = path[_nowPosIndex].localPosition;
        float allTime = UnityEngine.Random.Range(timeRange.x, timeRange.y);
        // Sets a constant velocity for the leg; for example, 6 units in 3 seconds gives 2 units
        // per second.
        _nowSpeed = (_nowTarget - obj.localPosition) / allTime;

        obj.right = this.transform.TransformDirection(-(_nowTarget - obj.localPosition));

        if (_moveIndexState == 0)
        {
            _nowPosIndex++;
        }
        else
        {
            _nowPosIndex--;
        }
    }
}
