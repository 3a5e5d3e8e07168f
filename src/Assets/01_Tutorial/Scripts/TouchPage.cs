/*
 * Runs the demo for the touch page of the tutorial. The player object slides left, then right,
 * then left again, over and over, and while it moves the matching hand shrinks and that hand's
 * touch circle shows. Start calls Init to restore the scales, the circles and the start position,
 * then runs OnTouchTutorial. TutorialBase.SetPageCheck follows the same two steps when it selects
 * this page.
 */
using UnityEngine;
using System.Collections;

public class TouchPage : MonoBehaviour
{
    public Transform _LeftHandTrans;
    public Transform _RightHandTrans;
    public GameObject _LeftTouchCircle;
    public GameObject _RightTouchCircle;
    public Transform _PlayerTrans;
    public bool _IsActive;

    float temp_move;
    /// <summary>
    /// Start position that Init restores; the demo only ever changes x.
    /// </summary>
    Vector3 PlayerPos = new Vector3(0.0f, 0.0f, 4.6f);
    /// <summary>
    /// Pressed-hand scale: 90% in x and y, with z at 0.
    /// </summary>
    Vector3 _ScaleValue = new Vector3(0.9f, 0.9f, 0f);

    Vector3 temp_Ppos = new Vector3();

    void Start()
    {
        Init();
        StartCoroutine(OnTouchTutorial());
    }

    public void Init()
    {
        // Sets the flag back after TutorialFull.SetPageCheck clears it on every page change.
        _IsActive = true;
        _LeftTouchCircle.SetActive(false);
        _RightTouchCircle.SetActive(false);

        _LeftHandTrans.localScale = Vector3.one;
        _RightHandTrans.localScale = Vector3.one;
        _PlayerTrans.localPosition = PlayerPos;
    }

    public IEnumerator OnTouchTutorial()
    {
        yield return new WaitForSeconds(1.0f);

        while(true)
        {
            _LeftHandTrans.localScale = _ScaleValue;
            _LeftTouchCircle.SetActive(true);

            // The player moves at 2 units a second. At 60 fps that is about 0.033 per frame, so
            // the trip from x 0 to -0.25 takes about 8 frames.
            temp_move = Time.smoothDeltaTime * 2.0f;
            temp_Ppos = _PlayerTrans.localPosition;
            temp_Ppos.x -= temp_move;
            _PlayerTrans.localPosition = temp_Ppos;

            // On later passes of the outer loop, x already sits at or below -0.25. This branch is
            // then taken on the first frame, after one more small step left.
            if (temp_Ppos.x <= -0.25f)
            {
                _PlayerTrans.localPosition = temp_Ppos;
                _LeftHandTrans.localScale = Vector3.one;
                _LeftTouchCircle.SetActive(false);
            }
            else
            {
                yield return null;
                // continue returns to the top of the outer loop, which has no wait in it, so the
                // one-second delay runs only once.
                continue;
            }

            yield return new WaitForSeconds(0.25f);

            while (true)
            {
                _RightHandTrans.localScale = _ScaleValue;
                _RightTouchCircle.SetActive(true);

                temp_move = Time.smoothDeltaTime * 2.0f;
                temp_Ppos = _PlayerTrans.localPosition;
                temp_Ppos.x += temp_move;
                _PlayerTrans.localPosition = temp_Ppos;

                // From -0.25 to 0.5 is 0.75 units, about 0.375 s at this speed.
                if (temp_Ppos.x >= 0.5f)
                {
                    _PlayerTrans.localPosition = temp_Ppos;
                    _RightHandTrans.localScale = Vector3.one;
                    _RightTouchCircle.SetActive(false);
                    break;
                }

                yield return null;
            }

            yield return new WaitForSeconds(0.25f);

            while (true)
            {
                _LeftHandTrans.localScale = _ScaleValue;
                _LeftTouchCircle.SetActive(true);

                temp_move = Time.smoothDeltaTime * 2.0f;
                temp_Ppos = _PlayerTrans.localPosition;
                temp_Ppos.x -= temp_move;
                _PlayerTrans.localPosition = temp_Ppos;

                if (temp_Ppos.x <= -0.25f)
                {
                    _PlayerTrans.localPosition = temp_Ppos;
                    _LeftHandTrans.localScale = Vector3.one;
                    _LeftTouchCircle.SetActive(false);
                    break;
                }

                yield return null;
            }
        }
    }
}
