/*
 * Clones the item prefabs at evenly spaced points along a Bezier spline when the object wakes, and
 * parents every clone to this object.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour
{
    public BezierSpline spline;
    public int frequency;
    public bool lookForward;

    public Transform[] items;

    private void Awake()
    {
        if (frequency <= 0 || items == null || items.Length == 0)
        {
            return;
        }
        float stepSize = frequency * items.Length;
        // A closed loop uses 1/n, because t = 1 meets t = 0; an open spline uses 1/(n-1), so 6
        // clones land at t = 0, 0.2 and so on up to 1; n = 1 uses 1, which avoids dividing by
        // zero.
        if(spline.Loop || stepSize == 1)
        {
            stepSize = 1f / stepSize;
        }
        else
        {
            stepSize = 1f / (stepSize - 1);
        }

        int placementCount = 0;

        for (int p = 0; p < frequency; p++)
        {
            for (int i = 0; i < items.Length; i++)
            {
                Transform item = Instantiate<Transform>(items[i]);

                Vector3 position = spline.GetPoint(placementCount * stepSize);
                item.transform.localPosition = position;
                if (lookForward)
                {
                    item.transform.LookAt(position + spline.GetDirection(placementCount * stepSize));
                }
                item.transform.parent = transform;
                placementCount++;
            }
        }
    }
}
