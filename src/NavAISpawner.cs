/*
 * Keeps a population of prefab instances around a moving spawnCenter. Every checkFrequency seconds
 * Update calls Process, which may spawn one instance on the ground in a sector behind the center
 * and then despawns instances that are far away or behind it. Despawned instances are deactivated,
 * parented to the spawner and pushed onto a pool, which SpawnAt draws from before instantiating.
 * SpawnAt and DespawnSingle keep spawns and spawnTotal in step, and a death reported by
 * DamageManager returns an instance to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class NavAISpawner : MonoBehaviour {
    public GameObject[] spawnPrefab;
    protected RangeAttribute spawnDistance;
    public LayerMask spawnableLayers;
    public float checkFrequency = 1f;
    public int maxSpawnAmount = 10;
    public float spawnDistanceMin = 40f;
    public float spawnDistanceMax = 60f;
    public float spawnProbability = 0.05f;
    public float despawnDistance = 70f;
    public float despawnProbability = 0.05f;
    public float despawnHeading = -0.2f;
    public float spawnHeading = 0.3f;

    float lastCheckTime;
    protected int spawnTotal;

    protected List<GameObject> spawns;
    protected Stack<GameObject> pool;

    public bool manualSpawn;
    public Transform spawnCenter;
    public GameObject spawnEffect;
    public GameObject despawnEffect;

    public int graphIndex;
    NavGraph linkedGraph;
    public LayerMask obstacleLayers;
    public bool despawnSingle;
    public bool raycastObstacles = true;

    /// <summary>
    /// With graphIndex above -1 the spawner binds to that A* graph; if the lookup throws, the whole
    /// object is deactivated. A graphIndex of -1 or less skips navigation snapping in Spawn.
    /// </summary>
    void Start() {
        spawnDistance = new RangeAttribute(spawnDistanceMin, spawnDistanceMax);
        lastCheckTime = Time.time;
        spawns = new List<GameObject>();
        pool = new Stack<GameObject>();
        if(graphIndex > -1) {
            try {
                linkedGraph = AstarPath.active.graphs[graphIndex];
            }
            catch(System.Exception) {
                gameObject.SetActive(false);
                Debug.LogError("NavAISpawner > can't find nav graph #" + graphIndex);
            }

        }
    }

    void Update() {
        // Setting manualSpawn stops the timed checks; Spawn, DespawnSingle and DespawnAll can
        // still be called directly.
        if(manualSpawn) {
            return;
        }

        if(Time.time - lastCheckTime > checkFrequency) {
            lastCheckTime = Time.time;
            Process();
        }
    }

    /// <summary>
    /// Each check spawns at most one instance, with chance spawnProbability, and then always runs a
    /// despawn pass.
    /// </summary>
    protected virtual void Process() {
        if(spawnTotal < maxSpawnAmount) {
            if(Random.value < spawnProbability) {
                Spawn();
            }
        }
        Despawn();
    }

    protected void Spawn() {
        if(spawnTotal >= maxSpawnAmount || spawnHeading <= -1f) {
            return;
        }

        /*
        Convert spawnHeading into degrees where cos(180)=-1 and cos(90)=0.
        Linearising means -1==180 and 0==90
        Therefore find the linearised equivalent of the spawnHeading cosine and double it to get final degrees
         */
        float spawnDirection = (spawnHeading + 1) * 90;
        // Example: spawnHeading 0.3 gives spawnDirection 117, so the angle is drawn from 63 to 297
        // degrees. That is 117 degrees either side of straight behind spawnCenter.
        Quaternion directionRot = Quaternion.AngleAxis(Random.Range(180 - spawnDirection, 180 + spawnDirection), Vector3.up);

        float distance = Random.Range(spawnDistance.min, spawnDistance.max);
        Vector3 target = directionRot * spawnCenter.transform.forward * distance;
        target += spawnCenter.position;

        Vector3 pos = Vector3.zero;
        if(graphIndex > -1) {
            NNInfo nodeInfo = linkedGraph.GetNearest(target, NNConstraint.Default);
            // A missing or unwalkable nearest node drops this attempt; it is not retried until a
            // later check.
            if(nodeInfo.node != null && nodeInfo.node.Walkable) {
                pos = nodeInfo.clampedPosition;
            } else {
                return;
            }
        } else {
            pos = target;
        }

        // The attempt is dropped unless a ray from one unit above the center, aimed at the
        // candidate, hits an obstacleLayers collider within spawnDistanceMin.
        if(raycastObstacles) {
            var direction = (pos - spawnCenter.position).normalized;
            if(!Physics.Raycast(spawnCenter.position + Vector3.up, direction, spawnDistanceMin, obstacleLayers.value)) {
                return;
            }
        }

        // A ray cast down from 100 units above the candidate finds the ground point used for the
        // spawn.
        Ray ray = new Ray(pos + Vector3.up * 100, Vector3.down);
        RaycastHit spawnRaycastHit;
        // The ground hit's layer must be one of the spawnableLayers mask.
        if(Physics.Raycast(ray, out spawnRaycastHit, 1000) &&
            (spawnableLayers.value & 1 << spawnRaycastHit.collider.gameObject.layer) != 0) {
            SpawnAt(spawnRaycastHit.point);
        }
    }

    /// <summary>
    /// Reused instances keep their previous rotation. New ones come from a randomly chosen prefab
    /// with a random yaw, and their pitch and roll are cleared.
    /// </summary>
    private void SpawnAt(Vector3 position) {
        GameObject instance;

        if(pool.Count > 0) {
            instance = pool.Pop();
            instance.transform.parent = null;
            instance.transform.position = position;
            instance.SetActive(true);
        } else {
            instance = GameObject.Instantiate(spawnPrefab[Random.Range(0, spawnPrefab.Length)],
            position,
            Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up)) as GameObject;
            instance.transform.rotation = Quaternion.Euler(
                0,
                instance.transform.rotation.eulerAngles.y,
                0);
        }

        // Pooled instances were unsubscribed when despawned, so every spawn subscribes again.
        var char_life = instance.GetComponent<DamageManager>();
        if(char_life != null) {
            char_life.onDeath += HandleonDeath;
        }

        instance.transform.position = new Vector3(position.x, 385.35f, position.z);
        if(spawnEffect != null) {
            Instantiate(spawnEffect, position, Quaternion.identity);
        }

        spawns.Add(instance);
        spawnTotal++;
    }

    /// <summary>
    /// Unsubscribes before DespawnSingle, which unsubscribes again; removing a handler that is not
    /// attached has no effect.
    /// </summary>
    void HandleonDeath(GameObject target) {
        var char_life = target.GetComponent<DamageManager>();
        if(char_life != null) {
            char_life.onDeath -= HandleonDeath;
        }

        DespawnSingle(target);
    }

    /// <summary>
    /// Candidates are collected first and removed afterwards, because DespawnSingle removes from
    /// spawns and would shift the indices this loop walks. Inactive instances are always taken.
    /// Active ones are taken only with chance despawnProbability, and only when at least
    /// despawnDistance away or, beyond spawnDistanceMin, behind the center (dot at or below
    /// despawnHeading). despawnSingle stops at the first candidate.
    /// </summary>
    void Despawn() {
        Vector3 pos = spawnCenter.position;
        List<GameObject> despawnItems = new List<GameObject>();
        for(int i = 0; i < spawnTotal; ++i) {
            GameObject instance = spawns[i];
            if(!instance.activeSelf) {
                despawnItems.Add(instance);
                if(despawnSingle) {
                    break;
                }
            } else {
                float dotResult = Vector3.Dot((instance.transform.position - spawnCenter.position).normalized, spawnCenter.forward);
                float distance = Vector3.Distance(pos, instance.transform.position);
                if(Random.value < despawnProbability) {
                    if(distance >= despawnDistance || (dotResult <= despawnHeading && distance >= spawnDistanceMin)) {
                        despawnItems.Add(instance);
                        if(despawnSingle) {
                            break;
                        }
                    }
                }
            }
        }
        int dspnTotal = despawnItems.Count;
        for(int i = 0; i < dspnTotal; ++i) {
            DespawnSingle(despawnItems[i]);
        }
    }

    /// <summary>
    /// Undoes SpawnAt. It unsubscribes from death events, removes the instance from spawns,
    /// decrements spawnTotal and returns the instance to the pool, inactive and parented to the
    /// spawner.
    /// </summary>
    protected void DespawnSingle(GameObject instance) {
        var char_life = instance.GetComponent<DamageManager>();
        if(char_life != null) {
            char_life.onDeath -= HandleonDeath;
        }

        spawns.Remove(instance);
        if(despawnEffect != null) {
            Instantiate(despawnEffect, instance.transform.position + Vector3.up, Quaternion.identity);
        }

        spawnTotal--;
        instance.gameObject.SetActive(false);
        instance.transform.parent = transform;
        pool.Push(instance);
    }

    /// <summary>
    /// Only active instances are taken, and with despawnSingle set only the first of them.
    /// </summary>
    public void DespawnAll() {
        List<GameObject> despawnItems = new List<GameObject>();
        for(int i = 0; i < spawnTotal; ++i) {
            GameObject instance = spawns[i];
            if(instance.activeSelf) {
                despawnItems.Add(instance);
                if(despawnSingle) {
                    break;
                }
            }
        }
        int dspnTotal = despawnItems.Count;
        for(int i = 0; i < dspnTotal; ++i) {
            DespawnSingle(despawnItems[i]);
        }
    }
}
