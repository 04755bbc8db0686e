/*
 * Orbits every direct child of this object around the focused main sphere on each physics step.
 * The axis and angle come from MainRandomController, scaled by MultyplyVector and MultyplySpeed.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class PointsRotationController : MonoBehaviour
{
    public float MultyplyVector = 0.5f;
    public float MultyplySpeed = 1f;
    public float SpeedRotation = 1;
    private Vector3 _vector3Rotation = Vector3.zero;

    public void SetVector3Rotation(Vector3 rotation)
    {
        _vector3Rotation = rotation*MultyplyVector;
    }

    public void SetSpeedRotation(float speed)
    {
        SpeedRotation = speed*MultyplySpeed;
    }


    private void Start()
    {
    }

    public void FixedUpdate()
    {
        foreach (Transform p in transform)
            p.RotateAround(MainRandomController.Initiates.gameObject.transform.position, _vector3Rotation, SpeedRotation);
    }
}
