/*
 * Turns a one-finger drag into a single swipe event per gesture. As its own listener, it maps left
 * and right swipes to a focus change on the main sphere, while up and down are ignored. While a
 * touch moves faster than Sens it disables the sibling EventTrigger so that taps do not fire. It
 * re-enables the trigger when touches end or slow down. Swipe is a static event; each instance
 * subscribes in Start and unsubscribes in OnDestroy.
 */
using System;
using UnityEngine;

/// <summary>
/// Detects basic swipe events using the Swipe enum and sends an event to its listeners indicating which of the four directions were swiped.
/// </summary>
public class SwipeController : MonoBehaviour
{

    /// <summary>
    /// Threshold on the squared per-frame touch movement in pixels; with Sens 1 the finger must
    /// move more than 1 pixel in a frame.
    /// </summary>
    public float Sens = 1f;

    public enum SwipeDirection
    {
        Up,
        Down,
        Right,
        Left
    };

    private bool swiping = false;
    private bool eventSent = false;
    private Vector2 lastPosition;
    /// <summary>
    /// Set on a slow touch frame; it re-enables the EventTrigger on the next frame that has a
    /// touch.
    /// </summary>
    private bool rdyForTap;

    public static event Action<SwipeDirection> Swipe;

    public void Start()
    {
        Swipe += OnSwipe;
    }

    public void OnDestroy()
    {
        Swipe -= OnSwipe;
    }

    void OnSwipe(SwipeDirection swipeDirection)
    {
        switch (swipeDirection)
        {
            case SwipeDirection.Up:
                break;
            case SwipeDirection.Down:
                break;
            case SwipeDirection.Right:
                // A right swipe rotates the slots so the left sphere comes to the middle.
                MainRandomController.Initiates.ChangeFocus(MainRandomController.StateInView.Right);
                break;
            case SwipeController.SwipeDirection.Left:
                MainRandomController.Initiates.ChangeFocus(MainRandomController.StateInView.Left);
                break;
        }
    }

    void Update()
    {
        // With no touches, taps are always re-enabled and swipe tracking is skipped.
        if (Input.touchCount == 0)
        {
            GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
            return;
        }

        if (rdyForTap) GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;

        if (Input.GetTouch(0).phase == TouchPhase.Ended)
            GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;

        if (Math.Abs(Input.GetTouch(0).deltaPosition.sqrMagnitude) > Sens)
        {
            rdyForTap = false;

            if (!swiping)
            {
                // The first fast frame only records the start point; the direction is judged on
                // the next fast frame.
                swiping = true;
                GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
                lastPosition = Input.GetTouch(0).position;
            }
            else if (!eventSent && Swipe != null)
            {
                // The dominant axis decides the direction: a delta of (30, -10) is Right and (5,
                // -40) is Down; ties count as vertical.
                Vector2 delta = Input.GetTouch(0).position - lastPosition;
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    //Left or right swipe
                    if (delta.x > 0) Swipe(SwipeDirection.Right);
                    else Swipe(SwipeDirection.Left);
                }
                else
                {
                    //Up or Down swipe
                    if (delta.y > 0) Swipe(SwipeDirection.Up);
                    else Swipe(SwipeDirection.Down);
                }
                // eventSent blocks further events until a slow frame resets the gesture.
                eventSent = true;
            }
        }
        else
        {
            rdyForTap = true;

            swiping = false;
            eventSent = false;
        }
    }
}
