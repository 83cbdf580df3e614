/*
 * Turns single-pointer mouse or touch input into camera rotation and map-touch events, polled once
 * per frame by the MyUpdate coroutine. A press records position and time, resets speed to 1 and
 * marks the gesture Wait, or UI when the pointer is over a UI element. While the pointer is held
 * in ZoomOut mode, on a map other than Main with dragging allowed, DragAndSwipe rotates the camera
 * transform and tracks drag speed. On release, PlanetSwipeSliding lets the camera coast down from
 * that speed. A gesture still in Wait counts as a tap that raycasts and raises OnSectionTouch or
 * OnOtherMapTouch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TouchEvent : MonoBehaviour
{
    public TouchState touchState;

    public enum TouchState
    {
        Wait = 0,
        Swipe,
        SingleTouch,
        UI
    }

    public Transform _blackhole;
    public Transform _camera;

    private Ray ray;
    private RaycastHit hit;

    Vector2 beganPosition;
    Vector2 endPosition;
    Vector2 deltaPosition;
    Vector2 swipeBeganPosition;

    float distancePosition;
    float beganTime;
    float endTime;
    float deltaTime;
    float currentSpeed;

    float rotationMagnification;
    float deltaPositionX;
    float deltaPositionY;

    private float minTolerance;
    private float maxTolerance;

    public delegate void TouchTouchEvent(string name);

    public static event TouchEvent.TouchTouchEvent OnSectionTouch;
    public static event TouchEvent.TouchTouchEvent OnOtherMapTouch;

    private bool touchEnabled;
    private GameObject pickObject;

    private Transform _cameraTransform;

    private IntroManager _introManager;

    bool touchEnabledIland = true;

    private void Start()
    {
        _cameraTransform = _camera;
        rotationMagnification = 0.2f;
        // Drag thresholds scale with screenRate: at a rate of 1 a drag must move more than 20 and
        // less than 300 pixels, and at a rate of 2 those bounds become 40 and 600.
        minTolerance = 20 * Singleton<Manager>.Instance.screenRate;
        maxTolerance = 300 * Singleton<Manager>.Instance.screenRate;

        _introManager = Singleton<IntroManager>.Instance;

        StartCoroutine(MyUpdate());
    }

    IEnumerator MyUpdate()
    {
        while (true)
        {
            if (Input.GetMouseButtonDown(0) && Input.touchCount <= 1)
            {
                touchState = TouchState.Wait;
                beganPosition = Input.mousePosition;
                swipeBeganPosition = Input.mousePosition;
                beganTime = Time.time;
                // Resetting speed to 1 means a tap without a drag produces no coasting, because
                // PlanetSwipeSliding only rotates while speed is above 1.
                currentSpeed = 1;

                if (Singleton<Manager>.Instance.IsPointerOverUIObject())
                {
                    touchState = TouchState.UI;
                }
            }
            else if (Input.GetMouseButton(0) && Input.touchCount <= 1)
            {

                if (touchState == TouchState.Wait || touchState == TouchState.Swipe)
                {
                    if (Singleton<IntroManager>.Instance.GetIntroMode().Equals(IntroMode.ZoomOut))
                    {
                        if (Singleton<Manager>.Instance.GetCurrentMap() != Map.Main && _introManager.GetOnDrag())
                        {
                            DragAndSwipe();
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0) && Input.touchCount <= 1)
            {
                StartCoroutine(PlanetSwipeSliding());

                if (touchState == TouchState.Wait)
                {
                    touchState = TouchState.SingleTouch;

                    SingleTouch();
                    if (!touchState.Equals(TouchState.UI))
                    {
                        if (_introManager.GetIntroMode().Equals(IntroMode.ZoomOut))
                        {
                            if (ScreenPointToRay())
                            {
                                // A hit whose tag equals the name of the current Map value is a
                                // section of the shown map and reports its object name; any other
                                // hit reports its tag instead.
                                if (Singleton<Manager>.Instance.GetCurrentMap().ToString().Equals(pickObject.tag))
                                {
                                    OnSectionTouch(pickObject.name);
                                }
                                else
                                {
                                    OnOtherMapTouch(pickObject.tag);
                                }
                            }
                        }
                        else if (_introManager.GetIntroMode().Equals(IntroMode.ZoomIn))
                        {
                            _introManager.ResetSelectedButton();
                        }
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// 드래그 앤 스와이프
    /// </summary>
    private void DragAndSwipe()
    {
        endPosition = Input.mousePosition;

        // A swipe starts once the pointer has moved more than minTolerance and less than
        // maxTolerance since the last sample; after that, the Swipe state keeps later frames in
        // this branch regardless of distance.
        if ((Vector2.Distance(swipeBeganPosition, endPosition) > minTolerance && Vector2.Distance(swipeBeganPosition, endPosition) < maxTolerance)
            || touchState == TouchState.Swipe)
        {
            touchState = TouchState.Swipe;

            deltaPositionX = endPosition.x - swipeBeganPosition.x;
            deltaPositionY = endPosition.y - swipeBeganPosition.y;

            deltaPosition = new Vector3(deltaPositionX, deltaPositionY, 0);
            deltaPosition *= Time.smoothDeltaTime;
            // Scaling by smoothDeltaTime before Normalize leaves the result unchanged, so only the
            // drag direction is kept.
            deltaPosition.Normalize();

            // The axis (-dy, dx, 0) turns a horizontal drag into rotation about y and a vertical
            // drag into rotation about x. The angle uses the previous sample's speed, so 1500 px/s
            // in a 1/60 s frame gives about 1500 × 0.2 / 60 = 5 degrees.
            _cameraTransform.Rotate(new Vector3(-deltaPosition.y, deltaPosition.x, 0), Time.smoothDeltaTime * (currentSpeed * rotationMagnification));

            endTime = Time.time;
            deltaTime = endTime - beganTime;
            distancePosition = Vector2.Distance(endPosition, beganPosition);
            // Speed is pixels moved since the last sample divided by seconds since it; 30 px over
            // 0.02 s gives 1500 px/s.
            currentSpeed = distancePosition / deltaTime;

            // Each frame becomes the new reference point, so distance and speed are measured per
            // frame, not from the original press.
            beganPosition = endPosition;
            beganTime = endTime;
            swipeBeganPosition = Input.mousePosition;
        }
    }

    private void SingleTouch()
    {
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out hit);
    }

    /// <summary>
    /// 행성 드래그 스와이프 처리
    /// </summary>
    IEnumerator PlanetSwipeSliding()
    {
        // Each frame rotates along the last drag direction and keeps 80 percent of the speed;
        // starting from 1500, the speed falls to 1 or below after 33 frames.
        while (currentSpeed > 1f)
        {
            var minusSpeed = currentSpeed;
            minusSpeed *= rotationMagnification;
            _cameraTransform.Rotate(new Vector3(-deltaPosition.y, deltaPosition.x, 0), Time.smoothDeltaTime * (currentSpeed * rotationMagnification));
            currentSpeed -= minusSpeed;

            yield return null;
        }
    }
    
    /// <summary>
    /// Raycast을 이용하여 섹션 인지
    /// </summary>
    private bool ScreenPointToRay()
    {
        if (!touchEnabledIland)
        {
            return false;
        }

        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        bool isCastingRay = Physics.Raycast(ray, out hit);


        if (isCastingRay)
        {
            if (hit.collider == null)
            {
                return false;
            }

            // pickObject changes only on a hit, and the caller reads it only when this method
            // returns true.
            pickObject = hit.collider.gameObject;
            return true;
        }

        return false;
    }
}
