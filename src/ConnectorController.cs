/*
 * Handles the connector attached to a spawned sphere. On trigger contact it either fixes that
 * sphere to a main sphere or, for a first-pick sphere, hides it. It drives the parent's
 * SphereSpawnController and collider, and reports scored connections to GameManager.
 */
using Assets.Scripts.Core;
using UnityEngine;


public class ConnectorController : MonoBehaviour
{
    private Vector3 _localPosition = Vector3.zero;

    private Quaternion _localRotation = Quaternion.identity;

    // Use this for initialization
    private void Start()
    {
        // The parent sphere starts as a trigger so it passes through things until a connection
        // turns it solid again below.
        transform.parent.GetComponent<SphereCollider>().isTrigger = true;
        _localRotation = transform.localRotation;
        _localPosition = transform.localPosition;

        GetComponent<Renderer>().material.color = CustomColorController.Initiates.CapsuleConnectorColor;
    }

    public void FixedUpdate()
    {
    }

    public void StartConnection()
    {
    }


    public void StopMoving()
    {
        transform.parent.GetComponent<SphereSpawnController>().Stop();
    }

    public void OnTriggerStay(Collider other)
    {
    }

    public void OnTriggerExit(Collider other)
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);

        var firstPick = transform.parent.GetComponent<SphereSpawnController>().FirstPick;

        // AllrdyLosing on the parent blocks any connection once losing has started.
        if (other.gameObject.tag.Equals("MainSphere") && !transform.parent.GetComponent<SphereSpawnController>().AllrdyLosing)
        {
            transform.parent.GetComponent<SphereCollider>().isTrigger = false;
            StopMoving();
            transform.parent.GetComponent<SphereSpawnController>().CorrectConnect(other.gameObject);
            // Pre-spawned first-pick spheres attach without counting as a scored connection.
            if (!firstPick) GameManager.Initiates.CorrectConnection();
            GetComponent<CapsuleCollider>().enabled = false;
            // Reparenting to the grandparent detaches the connector from its sphere, so every
            // parent lookup above must run before this line.
            transform.parent = transform.parent.parent;
            GetComponent<CapsuleCollider>().enabled = false;
        }
        else if (firstPick)
        {
            // A first-pick sphere that touches anything other than a main sphere is stopped and
            // disabled together with this connector.
            StopMoving();

            transform.parent.GetComponent<SphereSpawnController>().gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
