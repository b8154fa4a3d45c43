/*
 * Moves a child marker along a Bezier spline whose control points are re-randomised on each
 * activation, and spawns lightning effects that use it. Awake fetches the spline, and Start adds
 * the marker and records the spline's original control points. Activate mirrors those points to a
 * random side, jitters them, restarts progress and spawns three effects. While active, LateUpdate
 * moves the marker over values.duration seconds, then marks the creator idle so its pool can reuse
 * it.
 */
using UnityEngine;

[RequireComponent (typeof(BezierSpline))]
public class LightningCreator : MonoBehaviour {

    public GameObject lightningEffectPrefab;

    public LayerMask raycastLayer;

    //variables
    public float maxRange = 15;

    private SplineMoverValues values;

    private Transform splineMover;

    private BezierSpline spline;
    /// <summary>
    /// Baseline points recorded in Start. Each Activate builds new points from these, so random
    /// offsets never accumulate.
    /// </summary>
    private Vector3[] originalPoints;
    private float counter;
    private bool active;

    private Vector3 hitpoint;

    public bool Active {
        get { return active; }
    }
    public SplineMoverValues Values {
        get { return values; }
        set { values = value; }
    }
    public Vector3 Hitpoint {
        get { return hitpoint; }
    }

	// Use this for initialization
	void Awake () {
        spline = GetComponent<BezierSpline>();
	}
	void Start () {
        CreateSplineMoverObject();
        GetOriginalPoints();
	}
	// Update is called once per frame
	void LateUpdate () {
	    if(active) {
            SplineControl();
        }
    }

    private void GetOriginalPoints()
    {
        originalPoints = new Vector3[spline.ControlPointCount];

        for (int i = 0; i < originalPoints.Length; i++) {
            originalPoints[i] = spline.GetControlPoint(i);
        }
    }

    private void CreateSplineMoverObject()
    {
        splineMover = new GameObject("Spline Mover").transform;
        splineMover.SetParent(transform);
        splineMover.transform.localRotation = Quaternion.identity;
    }

    public void Activate()
    {
        // Random.Range with ints excludes the maximum, giving -10 to 9, and Mathf.Sign returns 1
        // for 0. So side is -1 or 1 with equal chance, and it flips the shape across the local x
        // axis.
        int side = (int)Mathf.Sign(Random.Range(-10, 10));

        // Needs at least seven control points. Points 0, 3 and 6 keep their y and z, and each
        // mirrored x shifts by up to sideOffset0, sideOffset1 or sideOffset2 either way.
        spline.SetControlPoint(0, new Vector3(side * originalPoints[0].x + Random.Range(-values.sideOffset0, values.sideOffset0), originalPoints[0].y, originalPoints[0].z));
        spline.SetControlPoint(3, new Vector3(side * originalPoints[3].x + Random.Range(-values.sideOffset1, values.sideOffset1), originalPoints[3].y, originalPoints[3].z));
        spline.SetControlPoint(6, new Vector3(side * originalPoints[6].x + Random.Range(-values.sideOffset2, values.sideOffset2), originalPoints[6].y, originalPoints[6].z));

        Vector3 newAngle = originalPoints[1] - originalPoints[0];
        newAngle.x *= side;
        // The handle direction is rotated a random amount about Y and only its x part is used.
        // Point 1 uses angleOffset0 and point 5 angleOffset1.
        spline.SetControlPoint(1, new Vector3(side * originalPoints[1].x + (Quaternion.Euler(0 ,Random.Range(-values.angleOffset0, values.angleOffset0) ,0) * newAngle).x, originalPoints[1].y, originalPoints[1].z));
        Vector3 newAngle2 = originalPoints[5] - originalPoints[6];
        newAngle2.x *= side;
        spline.SetControlPoint(5, new Vector3(side * originalPoints[5].x + (Quaternion.Euler(0, Random.Range(-values.angleOffset1, values.angleOffset1), 0) * newAngle2).x, originalPoints[5].y, originalPoints[5].z)); 

        active = true;
        counter = 0;

        CreateLightning();
    }

    private void SplineControl()
    {
        // Progress runs from 0 to 1 in values.duration seconds; 0.5 seconds at 60 fps takes about
        // 30 frames. On reaching 1 it clamps and goes idle, leaving the marker at the spline's
        // end.
        counter += Time.deltaTime / values.duration;

        if (counter >= 1) {
            counter = 1;
            active = false;
        }

        splineMover.position = spline.GetPoint(counter);
    }

    /// <summary>
    /// Get the end point of the lightning. Returns a point if raycast hit something or returns 'maxRange' times downwards of spline movers current position if not. 
    /// </summary>
    /// <returns></returns>
    public Vector3 GetLightningEndPosition()
    {
        
        RaycastHit hit;
        if (Physics.Raycast(splineMover.position, -splineMover.up, out hit, maxRange, raycastLayer.value)) {
            Debug.DrawRay(splineMover.position, -splineMover.up * hit.distance, Color.red);
            hitpoint = hit.point;
        }
        else {
            Vector3 point = splineMover.position;
            // The fallback drops maxRange straight down in world y, not along the marker's -up as
            // the ray does.
            point.y -= maxRange;
            hitpoint = point;
        }

        return hitpoint;
    }
    private void CreateLightning()
    {
        int amount = 3;

        for (int i = 0; i < amount; i++) {
            // Each effect starts 8 units along the creator's -up and is parented to the creator.
            GameObject effect = Instantiate(lightningEffectPrefab, transform.position - transform.up * 8, Quaternion.identity);
            effect.transform.SetParent(transform);
            effect.transform.localRotation = Quaternion.identity;

            effect.GetComponent<LightningEffect>().Activate(this);
        }
    }
}
