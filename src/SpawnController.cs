/*
 * Creates connector prefabs. Spawn makes one at this object's origin and registers it with
 * GameManager as the active connector. PreSpawn scatters first-pick ones around every registered
 * main sphere. A second instance removes its own component in Awake.
 */
using Object = UnityEngine.Object;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public static SpawnController Initiates;
    public GameObject PrefabForSpawn;

    public void Awake()
    {
        if (Initiates == null)
            Initiates = this;
        else if (!Initiates.Equals(this))
            Destroy(this);
    }

    public void Spawn()
    {
        var o = (GameObject) Object.Instantiate(PrefabForSpawn, Vector3.zero, Quaternion.identity);

        o.transform.parent = transform;
        o.transform.position = Vector3.zero;
        // The parent is already set, so the local values fix the final placement at this object's
        // origin.
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;

        GameManager.Initiates.SetCurrentActiveConnector(o);
    }

    public void PreSpawn(int count = 1)
    {
        foreach (var mainRandomController in MainRandomController.InitiatesList)
        {
            var position = mainRandomController.transform.position;
            var sphereColliderRadius = mainRandomController.GetComponent<SphereCollider>().radius;

            for (int i = 0; i < count; i++)
            {
                var o = (GameObject)Object.Instantiate(PrefabForSpawn, Vector3.zero, Quaternion.identity);

                o.transform.parent = transform;
                o.transform.position = Vector3.zero;
                o.transform.localPosition = Vector3.zero;
                o.transform.localRotation = Quaternion.identity;

                // Offset: up to 10 units from one unit-sphere sample plus up to twice the collider
                // radius from another, so a radius of 1 gives at most 12 units from the sphere
                // centre.
                o.transform.position = mainRandomController.transform.position + Random.insideUnitSphere*10 +
                                       Random.insideUnitSphere*sphereColliderRadius*2;
                // Set before StartConnection so the sphere is handled as a first pick, which
                // connects without scoring.
                o.GetComponent<SphereSpawnController>().FirstPick = true;
                o.GetComponent<SphereSpawnController>().Target = mainRandomController.gameObject;
                o.GetComponent<SphereSpawnController>().StartConnection();

                // Reparented to its main sphere after setup so that it moves with that sphere.
                o.transform.parent = mainRandomController.transform;
            }
        }
    }


    // Use this for initialization
    private void Start()
    {
        // This only logs; execution continues into Spawn.
        if (PrefabForSpawn == null)
            Debug.LogError("Prefab for spawn = null. Critical error. Can't start game.");
        Spawn();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
