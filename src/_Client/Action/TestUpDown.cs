/*
 * Bobs its GameObject up and down in world space at 0.1 units per second. The direction first
 * flips after 0.4 seconds and then every 0.8 seconds, so the object swings around its start
 * height.
 */
using UnityEngine;

public class TestUpDown : MonoBehaviour {

    private Transform _Trans;
    private float temp_time = 0;
    private bool _Isup = true;
    private bool _Isfirst = true;

	// Use this for initialization
	void Start () {
        _Trans = this.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
        // Time.smoothDeltaTime drives both the timer and the movement, so each 0.8 s leg covers
        // about 0.8 × 0.1 = 0.08 units.
        temp_time += Time.smoothDeltaTime;

        // The shorter first leg centres the motion: up 0.04, then down 0.08, puts the object 0.04
        // below its start, then back up to 0.04 above it.
        if (_Isfirst)
        {
            if (temp_time > 0.4f)
            {
                if (_Isup)
                {
                    _Isup = false;
                }
                else
                {
                    _Isup = true;
                }
                temp_time = 0;
                _Isfirst = false;
            }
        }
        else
        {
            if (temp_time > 0.8f)
            {
                if (_Isup)
                {
                    _Isup = false;
                }
                else
                {
                    _Isup = true;
                }
                temp_time = 0;
            }
        }

        if (!_Isup)
        {
            _Trans.Translate(Time.smoothDeltaTime * Vector3.down * 0.1f, Space.World);
        }
        else
        {
            _Trans.Translate(Time.smoothDeltaTime * Vector3.up * 0.1f, Space.World);
        }
	}
}
