using UnityEngine;

/// <summary>
/// Trail drawn with a LineRenderer on the same object. Point 0 follows the transform, and each
/// later point springs toward the previous point plus offset along the chosen local axis.
/// </summary>
public class ManualTrail : MonoBehaviour
{
    public enum LocalDirections
    {
        XAxis,
        YAxis,
        ZAxis
    }

    /// <summary>
    /// Sets the number of trail points. A value of 0 gives an empty line.
    /// </summary>
    public int                  trailResolution;
    private LineRenderer        lineRenderer;

    private Vector3[]           lineSegmentPositions;
    private Vector3[]           lineSegmentVelocities;

    public  float               offset;

    private Vector3             facingDirection;
    public  LocalDirections     localDirectionToUse;
    /// <summary>
    /// SmoothDamp smoothing time; a larger value makes the points follow more slowly.
    /// </summary>
    public  float               lagTime;

    private Transform _Trans;

    /// <summary>
    /// The axis is read on every call, so rotating the object changes the direction the trail rests
    /// in.
    /// </summary>
    private Vector3 GetDirection()
    {
        switch (localDirectionToUse)
        {
            case LocalDirections.XAxis:
                return transform.right;
            case LocalDirections.YAxis:
                return transform.up;
            case LocalDirections.ZAxis:
                return transform.forward;
        }
        // Invalid scenario, shouldn't happen unless enumerator values change
        return Vector3.zero;

    }
    
    // Use this for initialization
    void Start()
    {
        _Trans = transform;
        lineRenderer = GetComponent<LineRenderer>();

        // Initialize the line resolution with the chosen 
        // amount of dynamic simulation points
        lineRenderer.positionCount = trailResolution;

        // Initialize our position array with the same number of points
        lineSegmentPositions = new Vector3[trailResolution];

        // Initialize our velocity array to keep track
        // of our positions per frame
        lineSegmentVelocities = new Vector3[trailResolution];

        //Initialize the starting point for simulation
        for (int i = 0; i < lineSegmentPositions.Length; i++)
        {
            lineSegmentPositions[i] = new Vector3();
            lineSegmentVelocities[i] = new Vector3();

            // Anchor the first point
            if (i == 0)
            {
                // Set the starting point of our renderer at our transform
                // We only want our line segment anchor point to be static
                // once everything is set in motion
                lineSegmentPositions[i] = transform.position;

                // Don't initialize line with any offset for the facing direction
            }
            else
            {
                // Set the starting point and offset the value
                // of our position based on the current transforms forward
                lineSegmentPositions[i] = transform.position + GetDirection() * (offset * i);
            }
        }
    }
    
    // Makes Trails trail the transform and rotation of the 
    // gameobject it is attached to
    void Update()
    {
        // Each point chases the previous point's position as already updated this frame, so
        // movement passes down the whole chain in one pass.
        for (int i = 0; i < lineSegmentPositions.Length; ++i)
        {
            // Anchor our first line segment to our object
            if (i == 0)
            {
                // We only want our line segment anchor point to be static
                // once everything is set in motion 
                lineSegmentPositions[0] = transform.position;
            }
            else
            {
                // Simulate our trails using a zero interpolated
                // spring function
                lineSegmentPositions[i] = Vector3.SmoothDamp(
                    lineSegmentPositions[i],
                    lineSegmentPositions[i - 1] + GetDirection() * offset,
                    ref lineSegmentVelocities[i],
                    lagTime);
            }
            lineRenderer.SetPosition(i, lineSegmentPositions[i]);
        }
    } 
}
