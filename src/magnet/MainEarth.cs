using UnityEngine;

public class MainEarth : MonoBehaviour {

    Transform _Trans;
	// Use this for initialization
	void Start () {
        _Trans = transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
        // Turns 10 degrees per second around the local -x axis. It stops while Time.timeScale is
        // 0.
        _Trans.Rotate(Vector3.left, Time.smoothDeltaTime * 10);
	}
}
