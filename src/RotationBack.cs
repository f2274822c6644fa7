/*
 * Spins its transform each frame by rotatSpeed degrees per second.
 */
using UnityEngine;

public class RotationBack : MonoBehaviour {
    public Vector3 rotatSpeed = new Vector3(0, 0, 30);

	// Update is called once per frame
	void Update () {
        transform.Rotate(rotatSpeed*Time.deltaTime);
    }
}
