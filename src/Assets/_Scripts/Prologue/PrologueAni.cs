using UnityEngine;

/// <summary>
/// Does nothing on its own, since Start and Update are both empty.
/// </summary>
public class PrologueAni : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
