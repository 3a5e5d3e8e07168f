/*
 * Moves a remote player's car from numbered network position updates. Init places the car and
 * starts a 10-second window during which only X is followed. Each accepted update records a start,
 * a target and an implied velocity. Update then lerps over 0.33 seconds and, once past that,
 * extrapolates with the last velocity, only while multiplayer has started.
 */
using System.Collections;
using UnityEngine;

public class AI_MultiCar : MonoBehaviour {
    float _timePerUpdate = 0.33f;
    Vector3 _startPos;
    Vector3 _destinationPos;
    float _lastUpdateTime;
    Vector3 _lastKnownVel;
    Transform _Trans;
	int _lastMessageNum;
	protected GameManager _gameManagerInstance;

    public float _LastUpdateTime { get { return _lastUpdateTime; } }
    void Start() {
        if (_Trans == null) {
            _Trans = transform;
        }
        _gameManagerInstance = MonoSingleton<GameManager> .instance;
    }

	private bool _IsFirstMove = true;
    public void Init(Vector3 pos) {
        if (_Trans == null) {
            _Trans = transform;
        }
        _Trans.localPosition = pos;
        _startPos = pos;
        _destinationPos = pos;
        _lastUpdateTime = Time.time;
		_lastMessageNum = 0;
		StartCoroutine (FirstDelay ());
    }

	void Update() {
		if (_gameManagerInstance._IsMultiStart) {
			// The factor is 0 when the update arrives and 1 after 0.33 s; at 0.165 s the car sits
			// halfway between start and target.
			float interpolationFactor = (Time.time - _lastUpdateTime) / _timePerUpdate;
			if (interpolationFactor <= 1) {
				_Trans.position = 
					Vector3.Lerp (_startPos, _destinationPos, interpolationFactor);
			} else {
				_Trans.position = _Trans.position + (_lastKnownVel * Time.deltaTime);
			}
		}
    }

    public void SetCarInformation(float posX, float posY, float velX,
        float velY, float rotZ) {
        _Trans.position = new Vector3(posX, posY, 0);
        _Trans.rotation = Quaternion.Euler(0, 0, rotZ);
        _lastKnownVel = new Vector3(velX, velY, 0);
        _startPos = _Trans.position;
        _destinationPos = new Vector3(posX, posY, 0);
        _lastUpdateTime = Time.time;
    }

    public void SetCarInformation(int messageNum, float posX, float posZ) {
		// Updates numbered at or below the last one seen are dropped, so stale or duplicate
		// messages cannot pull the car back. Init resets the count to 0.
		if (messageNum <= _lastMessageNum) {
			return;
		} else {
			_lastMessageNum = messageNum;
			// For the first 10 seconds after Init, z is pinned to 0.
			if (_IsFirstMove) {
				_lastKnownVel = (new Vector3 (posX, 0, 0) - _Trans.position) / _timePerUpdate;
				_startPos = _Trans.position;
				_destinationPos = new Vector3 (posX, 0, 0);
				_lastUpdateTime = Time.time;
			} else {
				_lastKnownVel = (new Vector3 (posX, 0, posZ) - _Trans.position) / _timePerUpdate;
				_startPos = _Trans.position;
				_destinationPos = new Vector3 (posX, 0, posZ);
				_lastUpdateTime = Time.time;
			}
		}
    }

	public void OnCarDestroy() {
		_gameManagerInstance.ShowDestroyPlayerEffect_Multi(_Trans, gameObject);
		gameObject.SetActive (false);
	}

	IEnumerator FirstDelay() {
		yield return new WaitForSeconds (10f);
		_IsFirstMove = false;
	}
}
