/*
 * Spawns clouds one at a time. A never-ending coroutine checks every frame whether the live count
 * has dropped to zero. If it has, it pulls a Cloud_1 or Cloud_2 from MapPoolManager and
 * initialises it at a random spot and speed. Cloud decrements the count when it leaves the area.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CloudManager : MonoSingleton<CloudManager>
{
    public int _ExistentCloudCnt;
    private int temp_index;
    private float temp_x;
    private float temp_z;
    private float temp_spd;

    StringBuilder sb = new StringBuilder();
    private string temp_CName = string.Empty;
    Vector3 _VZero = Vector3.zero;
    private Vector3 temp_pos = new Vector3();
    Quaternion _QIdentity = Quaternion.identity;

    private void Start()
    {
        StartCoroutine("CreateCloud");
    }

    IEnumerator CreateCloud()
    {
        while (true)
        {
            if (_ExistentCloudCnt <= 0)
            {
                CloudCreate();
                _ExistentCloudCnt++;
            }

            yield return null;
        }
    }

    private void CloudCreate()
    {
        // Random.Range with ints excludes its maximum, so the index is 1 or 2, and only Cloud_1
        // gets the random tilt.
        temp_index = Random.Range(1, 3);

        sb.Length = 0;
        temp_CName = sb.AppendFormat("Cloud_{0}", temp_index).ToString();

        GameObject obj = null;
        obj = MonoSingleton<MapPoolManager>.instance.Instantiate(temp_CName);
        temp_pos = _VZero;

        // The spawn box is x from -5 to 10, a fixed height of 3 and z from 15 to 30, which is
        // ahead of the exit bounds that Cloud checks.
        temp_x = Random.Range(-5f, 10f);
        temp_pos.x = temp_x;
        temp_pos.y = 3f;
        temp_z = Random.Range(15.0f, 30f);
        temp_pos.z = temp_z;

        temp_spd = Random.Range(0.3f, 1.5f);

        if (temp_index == 1)
        {
            obj.GetComponent<Cloud>().Init(temp_spd, temp_pos, _QIdentity, true);
        }
        else
        {
            obj.GetComponent<Cloud>().Init(temp_spd, temp_pos, _QIdentity, false);
        }
    }

}
