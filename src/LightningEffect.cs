/*
 * Draws a jittering lightning bolt with a LineRenderer from this object toward an end point
 * supplied by a LightningCreator. After Activate, every LateUpdate rebuilds the six vertices with
 * fresh random jitter, and the object destroys itself once the creator reports it is no longer
 * active.
 */
using UnityEngine;

public class LightningEffect : MonoBehaviour 
{
    private const int numberOfSegments = 5;

    LineRenderer lineRenderer;
    Color color;

    bool activated; 
    int numberOfPoints;
    public float offset;
    /// <summary>
    /// Height of each vertex along transform.up; it needs one entry per point, and the zeros at
    /// both ends keep the endpoints unraised before jitter.
    /// </summary>
    float[] height = {0, 2, 5, 4, 5, 0};

    Vector3 segmentLenght;

    LightningCreator creator;

    public void Activate(LightningCreator _creator)
    {
        creator = _creator;
        lineRenderer = GetComponent<LineRenderer> ();

        numberOfPoints = 6;
        lineRenderer.SetVertexCount (numberOfPoints);

        activated = true;
    }

    void LateUpdate()
    {
        if (activated)
        {
            Vector3 target = creator.GetLightningEndPosition ();
            // Five segments join six points, so point i lies i/5 of the way to the target; point 5
            // lands on the target before jitter is added.
            segmentLenght = (target - transform.position) / numberOfSegments;

            for (int i = 0; i < numberOfPoints; i++)
            {
                Vector3 v = segmentLenght * i;
                v += transform.up * height[i];
                v = RandomisePointByOffset (v);

                Debug.DrawRay (transform.position + v, transform.up, Color.green);
                lineRenderer.SetPosition (i, transform.position + v);
            }

            if (!creator.Active)
            {
                Destroy (this.gameObject);
            }
        }
    }

    Vector3 RandomisePointByOffset(Vector3 point)
    {
        // Each axis is moved independently within plus or minus offset, so an offset of 0 leaves
        // the point unchanged.
        return new Vector3 (Random.Range (point.x - offset, point.x + offset),
            Random.Range (point.y - offset, point.y + offset), 
            Random.Range (point.z - offset, point.z + offset));
    }
}
