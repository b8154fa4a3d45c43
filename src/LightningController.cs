/*
 * Keeps a fixed pool of lightning objects, created once in Start, and wakes one idle object per
 * spawn interval. Spawning runs while the player's boost is increasing and for a set time after it
 * stops. Both timers count down every frame. A spawn resets the interval timer, and a spawn during
 * boost also refills the after-boost window.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SplineMoverValues
{
    public float sideOffset0;
    public float sideOffset1;
    public float sideOffset2;
    public float angleOffset0;
    public float angleOffset1;
    public float duration;
}
public class LightningController : MonoBehaviour {

    public ThirdPersonController playerMovement;

    public GameObject lightningPrefab;

    public SplineMoverValues splineMoverValues;

    public int maxActiveLightnings;
    public float spawnInterval;
    public float spawnDurationAfterBoost;

    private float currentSpawnTimer;
    private float spawnDurationAfterBoostTimer;

    private List<LightningCreator> movers = new List<LightningCreator>();
    
	// Use this for initialization
	void Start () {
        CreateLightningSplineObjects();
	}
	
	// Update is called once per frame
	void Update () {
        SpawnLightnings();
	}

    private void CreateLightningSplineObjects()
    {
        for(int i = 0; i < maxActiveLightnings; i++) {

            GameObject mover = Instantiate(lightningPrefab, transform.position, Quaternion.identity);

            mover.transform.SetParent(transform);
            mover.transform.localRotation = Quaternion.identity;

            LightningCreator splineMover = mover.GetComponent<LightningCreator>();
            // Every mover receives the same SplineMoverValues object, so changing its fields
            // affects all of them.
            splineMover.Values = splineMoverValues;

            movers.Add(splineMover);
        }
    }
    private void SpawnLightnings()
    {
        currentSpawnTimer -= Time.deltaTime;
        spawnDurationAfterBoostTimer -= Time.deltaTime;

        // If every mover is still active, nothing spawns but the interval timer is still reset.
        // For example, spawnDurationAfterBoost 1 with spawnInterval 0.25 gives up to about four
        // more spawns after the boost ends.
        if(playerMovement.IsBoostIncreasing() && currentSpawnTimer <= 0) {

            spawnDurationAfterBoostTimer = spawnDurationAfterBoost;
            currentSpawnTimer = spawnInterval;

            foreach (LightningCreator s in movers) {
                if (!s.Active) {
                    s.Activate();
                    break;
                }
            }
        }
        else if(spawnDurationAfterBoostTimer > 0 && currentSpawnTimer <= 0) {
            currentSpawnTimer = spawnInterval;

            foreach (LightningCreator s in movers) {
                if (!s.Active) {
                    s.Activate();
                    break;
                }
            }
        }
    }
}
