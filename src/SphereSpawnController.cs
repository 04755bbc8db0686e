/*
 * Moves a sphere toward a target and reports a loss if it hits another sphere connector. In Start
 * it faces its target, which defaults to MainRandomController's object, and takes the shared
 * connector colour. After StartConnection it advances along its facing each physics step until
 * Stop or a collision.
 */
using UnityEngine;

public class SphereSpawnController : MonoBehaviour
{
    public GameObject Target;
    public bool FirstPick;

    /// <summary>
    /// Stays false until StartConnection, so the sphere waits in place after Start.
    /// </summary>
    private bool _moving;

    public float Speed = 1;

    public bool AllrdyLosing = false;

    // Use this for initialization
    void Start()
    {
        if (Target == null)
        {
            Target = MainRandomController.Initiates.gameObject;
        }

        // Aiming happens once, so later movement heads toward where the target was at Start.
        transform.LookAt(Target.transform);
        GetComponent<Renderer>().material.color = CustomColorController.Initiates.SphereConnectorColor;
    }

    public void FixedUpdate()
    {
        if (_moving)
        {
            // The step is per FixedUpdate, not per second; with a 0.02 s fixed step, Speed 1
            // covers 50 units per second.
            transform.position += transform.forward * Speed;
        }
    }

    public void Stop()
    {
        _moving = false;
    }

    public void CorrectConnect(GameObject main)
    {
        transform.parent = main.transform;

        GetComponent<Rigidbody>().freezeRotation = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

        if (FirstPick == false && main.GetComponent<Animation>() != null)
        {
            main.GetComponent<Animation>().Play();
        }
    }

    public void StartConnection()
    {
        _moving = true;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Once set, this flag makes later collisions do nothing, so Lose runs at most once per
        // sphere.
        if (AllrdyLosing) return;

        if (collision.gameObject.tag.Equals("SphereConnector"))
        {
            Stop();

            if (!FirstPick)
            {
                // Turning the collider into a trigger stops further physical contact with the
                // sphere it hit.
                GetComponent<SphereCollider>().isTrigger = true;
                AllrdyLosing = true;
                GameManager.Initiates.Lose();
                collision.gameObject.GetComponent<Renderer>().material.color = Color.red;
                GetComponent<Renderer>().material.color = Color.red;
            }
        }
    }

    public void OnCollisionExit(Collision collision)
    {
    }

    public void OnCollisionStay(Collision collision)
    {
    }
}
