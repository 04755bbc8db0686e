/*
 * Spins each main sphere about a random axis that is re-rolled every TimeForChange seconds. A
 * static registry of all instances lets three of them sit in the Left, Middle and Right slots and
 * be rotated between by swipes. Awake records each sphere's list index, and Start turns that index
 * into a slot. Initiates is set to the sphere that takes the Middle slot, and other scripts read
 * it as the centre for points and as the swipe target. Change passes the axis and a jittered speed
 * to the linked PointsRotationController, and the slow-down helpers restore against the speed
 * captured in Start.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MainRandomController : MonoBehaviour
{
    public enum StateInView
    {
        None,
        Middle,
        Right,
        Left
    }

    /// <summary>
    /// This sphere's slot on screen; it stays None until Start assigns one.
    /// </summary>
    private StateInView stateInView = StateInView.None;

    /// <summary>
    /// Index in InitiatesList, captured in Awake; Start maps it to a slot as 0 Left, 1 Right, 2
    /// Middle.
    /// </summary>
    public int IndexInList;


    /// <summary>
    /// The sphere in focus. The first Awake sets it, then Start and ChangeFocus replace it.
    /// </summary>
    public static MainRandomController Initiates;
    /// <summary>
    /// Registry of live instances: Awake adds them and OnDestroy removes them, so the indices of
    /// later entries can shift after a removal.
    /// </summary>
    public static List<MainRandomController> InitiatesList;


    public bool OnFocusSphere = false;
    public PointsRotationController PointsRotationController;

    public bool Slowly;
    public float SlowlyCoefficient = 0.5f;
    public float SpeedRotation = 4f;

    /// <summary>
    /// Baseline speed, overwritten in Start with the inspector value of SpeedRotation; NormalSpeed
    /// and the toggles restore to it.
    /// </summary>
    private float _startSpeed = 4;
    private float _startTimeForChange;
    public float SpeedForCurrentLevel = 4;

    public float TimeForChange = 5;
    /// <summary>
    /// Seconds since the last axis change; FixedUpdate sets it back to 0 after calling Change.
    /// </summary>
    public float CurrentTimeLeft;

    private Vector3 _vector3Rotation = Vector3.zero;

    /// <summary>
    /// When set, FixedUpdate only spins the sphere about X and the change timer stops.
    /// </summary>
    public bool Lose;


    public void Awake()
    {
        // Only the first instance to wake becomes Initiates here; Start may replace it.
        if (Initiates == null)
            Initiates = this;

        if (InitiatesList == null)
            InitiatesList = new List<MainRandomController>();

        if (!InitiatesList.Contains(this))
        {
            InitiatesList.Add(this);
            IndexInList = InitiatesList.Count - 1;
        }
        else
        {
            // If this instance is already registered, its index is found by scanning instead of
            // adding a duplicate.
            for (int i = 0; i < InitiatesList.Count; i++)
            {
                if (InitiatesList[i].Equals(this)) IndexInList = i;
            }
        }
    }

    public void OnDestroy()
    {
        InitiatesList.Remove(this);
    }

    public float GetStartSpeed()
    {
        return _startSpeed;
    }


    public float GetStartTimeForChange()
    {
        return _startTimeForChange;
    }

    public Vector3 GetVector3Rotation()
    {
        return _vector3Rotation;
    }

    public void SetVector3Rotation(Vector3 vector3)
    {
        _vector3Rotation = vector3;
    }

    public void ChangeFocus(StateInView stateForChange)
    {
        // None and Middle do nothing; only Left and Right rotate the three slots.
        if (stateForChange.Equals(StateInView.None) || stateForChange.Equals(StateInView.Middle)) return;

        GameObject leftSphere = null;
        GameObject rightSphere = null;
        GameObject middleSphere = null;


        // Finds the sphere in each slot. The swap below needs one sphere in each of Left, Right
        // and Middle.
        for (int i = 0; i < InitiatesList.Count; i++)
        {
            if (InitiatesList[i].stateInView.Equals(StateInView.Left)) leftSphere = InitiatesList[i].gameObject;
            if (InitiatesList[i].stateInView.Equals(StateInView.Right)) rightSphere = InitiatesList[i].gameObject;
            if (InitiatesList[i].stateInView.Equals(StateInView.Middle)) middleSphere = InitiatesList[i].gameObject;
        }


        // The middle position is saved first because it is overwritten before it is handed on.
        var middlePosition = middleSphere.transform.localPosition;

        // Left case: middle takes the left position and slot, left takes the right position and
        // slot, and right moves to the middle and becomes the focus, so all three rotate by one
        // step.
        if (stateForChange.Equals(StateInView.Left))
        {
            middleSphere.transform.localPosition = leftSphere.transform.localPosition;
            middleSphere.GetComponent<MainRandomController>().OnFocusSphere = false;
            middleSphere.GetComponent<MainRandomController>().stateInView = StateInView.Left;
            middleSphere.name = "SphereMain" + StateInView.Left;


            leftSphere.GetComponent<MainRandomController>().stateInView = StateInView.Right;
            leftSphere.name = "SphereMain" + StateInView.Right;

            leftSphere.transform.localPosition = rightSphere.transform.localPosition;
            rightSphere.transform.localPosition = middlePosition;

            rightSphere.GetComponent<MainRandomController>().OnFocusSphere = true;
            Initiates = rightSphere.GetComponent<MainRandomController>();
            rightSphere.GetComponent<MainRandomController>().stateInView = StateInView.Middle;
            rightSphere.name = "SphereMain" + StateInView.Middle;
            Initiates = rightSphere.GetComponent<MainRandomController>();
        }
        else
        {
            // Mirror case: middle goes right, right goes left, and left comes to the middle and
            // takes the focus.
            middleSphere.transform.localPosition = rightSphere.transform.localPosition;
            middleSphere.GetComponent<MainRandomController>().OnFocusSphere = false;
            middleSphere.GetComponent<MainRandomController>().stateInView = StateInView.Right;
            middleSphere.name = "SphereMain" + StateInView.Right;

            rightSphere.GetComponent<MainRandomController>().stateInView = StateInView.Left;
            rightSphere.name = "SphereMain" + StateInView.Left;

            rightSphere.transform.localPosition = leftSphere.transform.localPosition;
            leftSphere.transform.localPosition = middlePosition;

            leftSphere.GetComponent<MainRandomController>().OnFocusSphere = true;
            Initiates = leftSphere.GetComponent<MainRandomController>();
            leftSphere.GetComponent<MainRandomController>().stateInView = StateInView.Middle;
            leftSphere.name = "SphereMain" + StateInView.Middle;
            Initiates = leftSphere.GetComponent<MainRandomController>();
        }
    }


    public void ChangeFocusLeft()
    {
        ChangeFocus(StateInView.Left);
    }

    public void ChangeFocusRight()
    {
        ChangeFocus(StateInView.Right);
    }

    // Use this for initialization
    private void Start()
    {
        // Slot by registry order: index 0 Left, 1 Right, 2 Middle. Any other index stays None
        // unless OnFocusSphere is set.
        if (IndexInList == 1) stateInView = StateInView.Right;
        if (IndexInList == 0) stateInView = StateInView.Left;
        if (IndexInList == 2) stateInView = StateInView.Middle;

        // The inspector flag OnFocusSphere forces this sphere into the middle and makes it
        // Initiates, overriding its index-based slot.
        if (OnFocusSphere || stateInView.Equals(StateInView.Middle))
        {
            stateInView = StateInView.Middle;
            Initiates = this;
        }


        // Inspector values are captured as baselines before Change can overwrite SpeedRotation.
        _startTimeForChange = TimeForChange;
        _startSpeed = SpeedRotation;
        Change();
    }

    public void SlowOnLose()
    {
        if (!Slowly)
        {
            Slowly = true;
            // Example: a speed of 4 with coefficient 0.5 becomes 1 after both multiplications; the
            // next call restores 4.
            SpeedRotation *= SlowlyCoefficient;
            SpeedRotation *= SlowlyCoefficient;
        }
        else
        {
            Slowly = false;
            SpeedRotation = _startSpeed;
        }
    }

    public void NormalSpeed()
    {
        Slowly = false;
        SpeedRotation = _startSpeed;
    }

    public void Slow()
    {
        if (!Slowly)
        {
            Slowly = true;
            // Toggle: the first call turns 4 into 2 with coefficient 0.5, and the second call
            // restores _startSpeed.
            SpeedRotation *= SlowlyCoefficient;
        }
        else
        {
            Slowly = false;
            SpeedRotation = _startSpeed;
        }
    }

    public void FixedUpdate()
    {
        if (Lose)
        {
            // Turns 45 degrees about the local X axis on every physics step.
            transform.Rotate(45, 0, 0);
            return;
        }

        // Turns SpeedRotation degrees about _vector3Rotation each physics step. Inside
        // FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer counts game
        // seconds.
        transform.Rotate(_vector3Rotation, SpeedRotation);
        CurrentTimeLeft += Time.deltaTime;
        if (CurrentTimeLeft >= TimeForChange)
        {
            Change();
            CurrentTimeLeft = 0;
        }
    }


    public void Change()
    {
        // In the Game state each change resets SpeedRotation to the level's speed.
        if (GameManager.Initiates.state.Equals(GameManager.State.Game)) SpeedRotation = SpeedForCurrentLevel;

        // Integer Random.Range gives 0..359 per component; the vector is used only as a rotation
        // axis.
        _vector3Rotation = new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360));
        // Points get a jittered speed: integer Random.Range(-9, 9) gives -9..8, so the offset runs
        // from -0.9 to +0.8.
        PointsRotationController.SetSpeedRotation(SpeedRotation + Random.Range(-9, 9)/10f);
        PointsRotationController.SetVector3Rotation(_vector3Rotation);
    }
}
