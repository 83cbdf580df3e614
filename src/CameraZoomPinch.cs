using UnityEngine;
using DG.Tweening;

public class CameraZoomPinch : MonoBehaviour
{
    private float touchDelta;
    // In order to calculate the speed of the touches, I'll have to
    // save the current position of the touches. Speed = distance/Time
    private float speedTouch0;
    private float speedTouch1;
    private Camera _thisCamera;

    public float minScale = 7f;
    public float maxScale = 13f;
    public float minPinchSpeed = 5f;

    // How fast the zoomIn and zoomOut occurs.
    public float zoomScale = 0.3f;

    // By using two vector2 distances, the F I N G E R S = distance, the
    // prevDist (Previous Distance), and curDist (Current Distance), I
    // can actually have something that results a lot more natural when
    // zooming in or out through the use of pinch gesture. By calculating
    // the different of those two distances as a float, I can determine
    // in what direction the camera should move, if it's negative, it moves
    // on one direction, if it's positive, moves on the other. Also, instead
    // of using distance, I'm going to use speed, which is:
    // speed = distance / time
    private Vector2 prevDist = new Vector2(0, 0);
    private Vector2 curDist = new Vector2(0, 0);

    void Start()
    {
        _thisCamera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if ((Manager.Instance != null) && Manager.Instance.isEditor == false && Singleton<GameManager>.Instance.gameStart == true && Singleton<GameManager>.Instance.stageClear == false)
        {
            if (Singleton<GameManager>.Instance.tempCameraFix)
            {
                // While the camera is fixed to the player, it follows the player at a constant
                // diagonal offset and a height of 50. For example, a player at y = 2 gives temp =
                // 1.414, so x becomes player x - 32.586.
                float temp = (Singleton<GameManager>.Instance.playerTransform.position.y / 2) * 1.414f;

                transform.position = new Vector3(Singleton<GameManager>.Instance.playerTransform.position.x - 34 + temp, 50, Singleton<GameManager>.Instance.playerTransform.position.z - 34 + temp);
            }

            // The zoom flag is set as soon as two fingers touch, even before they move, so the
            // snap-back below runs only after a pinch has been attempted.
            if (Input.touchCount == 2)
                Singleton<GameManager>.Instance.zoom = true;

            if (Input.touchCount == 2)
            {
                // both touches have to be moving
                if ((Input.GetTouch(0).phase == TouchPhase.Moved) &&

                    Input.GetTouch(1).phase == TouchPhase.Moved)
                {

                    // I don't know how these calculations work, I got them
                    // online.
                    curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
                    prevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) -
                        (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);

                    // A negative touchDelta means the fingers moved closer together, which
                    // enlarges the orthographic size, zooming out; a positive value zooms in.
                    touchDelta = curDist.magnitude - prevDist.magnitude;

                    // the speed of the Touch0 is:
                    // FIRST, the distance that the finger or touch traveled, in
                    // this case, this:
                    // "Input.GetTouch(0).deltaPosition.magnitude"
                    // this results in a vector2 and I just obtain the
                    // magnitude of that vector, not the direction.
                    // SECOND, then I have the distance, and I have to divide
                    // it by the time it had traveled. I just obctained the
                    // time from the time property of the touch.
                    speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude /
                        Input.GetTouch(0).deltaTime;
                    speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude /
                        Input.GetTouch(1).deltaTime;

                    // Both fingers must move faster than minPinchSpeed in pixels per second, and
                    // the spread must change by more than one pixel, so small jitter is ignored.
                    if (touchDelta < -1 && speedTouch0 > minPinchSpeed &&
                        speedTouch1 > minPinchSpeed)
                    {
                        if (_thisCamera.orthographicSize <= maxScale)
                        {
                            _thisCamera.orthographicSize += zoomScale;
                        }
                        else
                        {
                            // Past maxScale the zoom still continues at half speed, and the
                            // rubber-band effect is undone on release.
                            _thisCamera.orthographicSize += zoomScale * 0.5f;
                        }
                    }
                    else if (touchDelta > 1 && speedTouch0 > minPinchSpeed
                        && speedTouch1 > minPinchSpeed)
                    {
                        if (_thisCamera.orthographicSize >= minScale)
                        {
                            _thisCamera.orthographicSize -= zoomScale;
                        }
                        else if (_thisCamera.orthographicSize - zoomScale > 0)
                        {
                            _thisCamera.orthographicSize -= zoomScale * 0.5f;
                        }
                    }
                }
            }

            if (Input.touchCount != 2)
            {
                if (Singleton<GameManager>.Instance.zoom)
                {
                    // The flag is cleared only when all fingers are lifted. With one finger still
                    // down, the snap-back tween and the achievement call can repeat every frame.
                    if (Input.touchCount == 0)
                        Singleton<GameManager>.Instance.zoom = false;

                    if (_thisCamera.orthographicSize < minScale)
                    {
                        _thisCamera.DOOrthoSize(minScale, 0.3f);

                        AchievementManager.Instance.MaxZoomIn();
                    }
                    else if (_thisCamera.orthographicSize > maxScale)
                    {
                        _thisCamera.DOOrthoSize(maxScale, 0.3f);

                        AchievementManager.Instance.MaxZoomOut();
                    }
                }
            }
        }
        else if (Manager.Instance != null && Manager.Instance.isEditor == true)
        {
            if (Input.touchCount == 2)
                Singleton<MapEditor>.Instance.zoom = true;

            if (Input.touchCount == 2)
            {
                // both touches have to be moving
                if ((Input.GetTouch(0).phase == TouchPhase.Moved) &&

                    Input.GetTouch(1).phase == TouchPhase.Moved)
                {

                    // I don't know how these calculations work, I got them
                    // online.
                    curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
                    prevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) -
                        (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);

                    touchDelta = curDist.magnitude - prevDist.magnitude;

                    // the speed of the Touch0 is:
                    // FIRST, the distance that the finger or touch traveled, in
                    // this case, this:
                    // "Input.GetTouch(0).deltaPosition.magnitude"
                    // this results in a vector2 and I just obtain the
                    // magnitude of that vector, not the direction.
                    // SECOND, then I have the distance, and I have to divide
                    // it by the time it had traveled. I just obctained the
                    // time from the time property of the touch.
                    speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude /
                        Input.GetTouch(0).deltaTime;
                    speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude /
                        Input.GetTouch(1).deltaTime;

                    if (touchDelta < -1 && speedTouch0 > minPinchSpeed &&
                        speedTouch1 > minPinchSpeed)
                    {
                        if (_thisCamera.orthographicSize <= maxScale)
                        {
                            _thisCamera.orthographicSize += zoomScale;
                        }
                        else
                        {
                            _thisCamera.orthographicSize += zoomScale * 0.5f;
                        }
                    }
                    else if (touchDelta > 1 && speedTouch0 > minPinchSpeed
                        && speedTouch1 > minPinchSpeed)
                    {
                        if (_thisCamera.orthographicSize >= minScale)
                        {
                            _thisCamera.orthographicSize -= zoomScale;
                        }
                        else if (_thisCamera.orthographicSize - zoomScale > 0)
                        {
                            _thisCamera.orthographicSize -= zoomScale * 0.5f;
                        }
                    }
                }
            }

            if (Input.touchCount != 2)
            {
                if (Singleton<MapEditor>.Instance.zoom)
                {
                    if (Input.touchCount == 0)
                        Singleton<MapEditor>.Instance.zoom = false;

                    if (_thisCamera.orthographicSize < minScale)
                    {
                        _thisCamera.DOOrthoSize(minScale, 0.3f);

                        AchievementManager.Instance.MaxZoomIn();
                    }
                    else if (_thisCamera.orthographicSize > maxScale)
                    {
                        _thisCamera.DOOrthoSize(maxScale, 0.3f);

                        AchievementManager.Instance.MaxZoomOut();
                    }
                }
            }
        }
    }
}
