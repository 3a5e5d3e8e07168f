/*
 * Plays the stage-change card. Two stage number objects are placed side by side. After a pause,
 * the cover panel fades out and both numbers slide left so the next number takes the current one's
 * place. ChangeNextStage and StartLoading do the same setup and start the same coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NextStageLoadMGR : MonoBehaviour
{
    public List<GameObject> _NumbersObj;

    private int temp_cur = 0;
    private int temp_next = 0;
    private float temp_dTime;
    private Transform _curTrans;
    private Transform _nextTrans;

    public UIPanel _Coverpanel;


    Vector3 temp_zero = new Vector3(0f, 0f, 0f);
    Vector3 temp_right = new Vector3(5f, 0f, 0f);
    Vector3 temp_curobjpos = new Vector3(0f, 0f, 0f);
    Vector3 temp_nextobjpos = new Vector3(0f, 0f, 0f);

    void Start()
    {
    }

    /// <summary>
    /// 현재 스테이지에서 새로운 스테이지로 바뀔때
    /// </summary>
    /// <param name="curstage"></param>
    /// <param name="nextstage"></param>
    public void ChangeNextStage(int curstage, int nextstage)
    {
        // Stage numbers are 1-based, so going from stage 3 to 4 uses list entries 2 and 3. The
        // current number starts at x 0 and the next one 5 units to its right.
        temp_cur = curstage - 1;
        temp_next = nextstage - 1;

        _curTrans = _NumbersObj[temp_cur].transform;
        _curTrans.localPosition = temp_zero;
        _NumbersObj[temp_cur].SetActive(true);

        _nextTrans = _NumbersObj[temp_next].transform;
        _nextTrans.localPosition = temp_right;
        _NumbersObj[temp_next].SetActive(true);

        StartCoroutine(OnAnimationLoding());
    }

    public void StartLoading(int curstage, int nextstage)
    {
        temp_cur = curstage - 1;
        temp_next = nextstage - 1;

        _curTrans = _NumbersObj[temp_cur].transform;
        _curTrans.localPosition = temp_zero;
        _NumbersObj[temp_cur].SetActive(true);

        _nextTrans = _NumbersObj[temp_next].transform;
        _nextTrans.localPosition = temp_right;
        _NumbersObj[temp_next].SetActive(true);


        StartCoroutine(OnAnimationLoding());
    }

    /// <summary>
    /// The timeline is a 2 second hold, then a fade of the cover panel from alpha 1 to 0 over about
    /// one second. After a 1 second hold, both numbers slide left at 2 units per second, which
    /// takes about 2.5 seconds to cover 5 units.
    /// </summary>
    IEnumerator OnAnimationLoding()
    {
        yield return new WaitForSeconds(2f);

        float temp_al = 1f;
        while (true)
        {
            temp_al -= Time.smoothDeltaTime;
            _Coverpanel.alpha = temp_al;

            if (temp_al <= 0f)
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(1f);

        while (true)
        {
            temp_dTime = Time.smoothDeltaTime * 2f;
            temp_curobjpos = _curTrans.localPosition;
            temp_curobjpos.x -= temp_dTime;
            temp_nextobjpos = _nextTrans.localPosition;
            temp_nextobjpos.x -= temp_dTime;


            // Each position is clamped at its goal, so the exact equality test below is reached
            // instead of being overshot.
            if (temp_curobjpos.x <= -5f)
            {
                temp_curobjpos.x = -5f;
            }

            if (temp_nextobjpos.x <= 0f)
            {
                temp_nextobjpos.x = 0f;
            }

            _curTrans.localPosition = temp_curobjpos;
            _nextTrans.localPosition = temp_nextobjpos;

            if (temp_curobjpos.x == -5f && temp_nextobjpos.x == 0f)
            {
                break;
            }

            yield return null;
        }
    }
}
