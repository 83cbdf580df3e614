/*
 * Drives the camera rig for a world map. On start it either restores a zoomed view, rotated to the
 * selected section when there is one, or raises OnComplete at once. Animation spins the rig around
 * a fixed axis with a decaying speed, keeps the background sprite in front of the camera, and
 * raises OnComplete when the spin stops. Other methods tween the rig's Z scale, the main camera's
 * field of view and the sprite's fade with DOTween, and ChangeProjection swaps between
 * orthographic and perspective by blending projection matrices. Awake must run first, since it
 * caches the transform, axis, aspect ratio, perspective matrix and sprite renderer.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MyCamera : Singleton<MyCamera> {

	/// <summary>
	/// OnComplete and OnZoomIn are both raised with no null check, so a handler must be attached
	/// before Start, Animation or a non-60 SetFOV tween reaches them.
	/// </summary>
	public delegate void CameraEvent();
    
    public event CameraEvent OnComplete;
    public event CameraEvent OnZoomIn;
    
    public TouchEvent _touch;
    public Transform _worldMap;
    public Transform _camera;
    
    private Transform _transform;
    public Transform _background;

    private SpriteRenderer _sparkleRenderer;

    private float _time;
    private bool _isInit;

    /// <summary>
    /// Set once in Awake as (0, 1, -1) minus the world map's position, so moving the map later
    /// leaves the spin axis unchanged.
    /// </summary>
    private Vector3 _axis;
    /// <summary>
    /// Radians per second, since Quaternion.AxisAngle takes radians. It starts at 2.6 and drops by
    /// 0.55 each second, so the spin lasts about 4.7 s and turns about 2.6²/(2·0.55) ≈ 6.15 rad,
    /// close to one full turn.
    /// </summary>
    private float _angleSpeed;
    
    private float _amount;
    
    private Vector3 _direct;
    private float _sqrt;
    
    public float fov = 60f;
    public float near = 0.3f;
    public float far = 1000f;
	public float orthographicSize;

	private float aspect;

	Matrix4x4 ortho;
	/// <summary>
	/// Captured once in Awake, so each later return to perspective blends back to that first
	/// matrix.
	/// </summary>
	Matrix4x4 perspective;
    
    public bool GetIsInit() {
        
        return _isInit;
    }
    
    public void SetIsInit(bool isInit) {
        
        _isInit = isInit;
    }

    void Awake() {
        
        // Reserves room for 200 tweens and 10 sequences.
        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);
        
        _time = 0f;
        _angleSpeed = 2.6f;
        _isInit = false;
        
        _transform = transform;
        
        _amount = 0f;
        
        _sqrt = 0f;
        
        _axis = new Vector3(0f, 1f, -1f) - _worldMap.position;

		// Fixed at Awake. For example, 1920×1080 gives 1.778, which sets the width of the
		// orthographic matrix.
		aspect = (float)Screen.width / (float)Screen.height;
		perspective = Camera.main.projectionMatrix;

        
        _sparkleRenderer = _background.GetComponent<SpriteRenderer>();
    }
    
	void Start () {

        // Restore path. A screenRate below 0.9 gives a zoom of 5.79 minus the rate, so 0.75 gives
        // 5.04. Otherwise the zoom is 4.80.
        if(Singleton<Manager>.Instance.GetIsReStart()) {
            
            float zoomSave = 0f;
            if(Singleton<Manager>.Instance.screenRate < 0.9f) {
                zoomSave = 5.79f - Singleton<Manager>.Instance.screenRate;
            }
            else {
                zoomSave = 4.80f;
            }
            
            if(Singleton<StageManager>.Instance.GetSelectSection() != Section.None) {
                
                _transform.localScale = new Vector3(5f, 0f, zoomSave);
                _transform.localPosition = Vector2.zero;
                
                _transform.parent.Rotate(Singleton<IntroManager>.Instance.GetSectionRotate((int)Singleton<StageManager>.Instance.GetSelectSection()));
                
                _background.localRotation = _transform.localRotation;
                
                _touch.enabled = true;
                _isInit = true;
                
                Singleton<IntroManager>.Instance.ZoomInSection((int)Singleton<StageManager>.Instance.GetSelectSection(), false);
                _transform.DOLocalMoveZ(-2f, 1f);
            }
            else {
                
                _transform.localScale = new Vector3(5f, 0f, zoomSave);
                _transform.localPosition = Vector2.zero;
                
                _transform.parent.Rotate(Vector3.zero);
                
                _background.localRotation = _transform.localRotation;
                
                _touch.enabled = true;
                _isInit = true;
                
                _transform.DOLocalMoveZ(0f, 1f);
                Singleton<IntroManager>.Instance.CrystalShow();
            }
        }
        else {
            // First launch. Nothing is restored and the listener takes over at once.
            OnComplete();
        }
        
        // Makes every later Start take the restore path.
        Singleton<Manager>.Instance.SetIsReStart(true);
	}
    
    IEnumerator Animation() {
        
        while(_angleSpeed > 0f) {
            
            _transform.localRotation = Quaternion.AxisAngle(_axis, _amount);
            _background.localRotation = _transform.localRotation;
            
            // Points from the camera toward the world origin. The background is put back on this
            // line at its current distance from the camera, so it stays centred while the rig
            // turns.
            _direct = -1f * _camera.position.normalized;
            _sqrt = Mathf.Sqrt((_background.position.x -_camera.position.x) * (_background.position.x - _camera.position.x)
            + (_background.position.y -_camera.position.y) * (_background.position.y - _camera.position.y)
            + (_background.position.z -_camera.position.z) * (_background.position.z - _camera.position.z));

            _background.position = new Vector3(_camera.position.x + _direct.x * _sqrt,
                                               _camera.position.y + _direct.y * _sqrt,
                                               _camera.position.z + _direct.z * _sqrt);

            _amount += _angleSpeed * Time.smoothDeltaTime;
            
            _time += Time.smoothDeltaTime;
            
            if(_angleSpeed > 0f) {
                _angleSpeed -= 0.55f * Time.smoothDeltaTime;
            }
            
            yield return true;
        }
        
        // Reached once _angleSpeed drops to zero or below.
        OnComplete();
    }
    
    public void InitCamera() {
    
        // Touch is enabled after 1 s, when the 1 s scale tween below has finished.
        StartCoroutine("WaitTouch");

        float zoomSave = 0f;
        if(Singleton<Manager>.Instance.screenRate < 0.9f) {
            zoomSave = 5.79f - Singleton<Manager>.Instance.screenRate;
        }
        else {
            zoomSave = 4.80f;
        }

        _transform.DOScaleZ(zoomSave, 1f);
    }
    
    IEnumerator WaitTouch() {
        
        yield return new WaitForSeconds(1f);
        _touch.enabled = true;
        _isInit = true;
    }
    
    public void SetFOV(float value) {
        
        // A value of 60 counts as zooming out, so OnZoomIn fires only for other values. DOKill
        // first stops any field-of-view tween still running.
        if(value == 60f) {
            
            Camera.main.DOKill();
            Camera.main.DOFieldOfView(value, 1f);
        }
        else {
            
            Camera.main.DOKill();
            Camera.main.DOFieldOfView(value, 1f).OnComplete(() => {
                
                OnZoomIn();
            });
        }
    }
    
    public void ChangeProjection(float size, float duration)
    {
        orthographicSize = size;
		// The half-height is the given size and the half-width is size times aspect.
		ortho = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, near, far);

		Camera.main.DOKill();

        // The mode flips on every call, so the matrix chosen below depends on the state before the
        // call, not on the arguments.
        Camera.main.orthographic = !Camera.main.orthographic;
		
		if (Camera.main.orthographic) {
			BlendToMatrix(ortho, 0.8f);
		}
		else {
			BlendToMatrix(perspective, 0.8f);
			// Sets this now so the camera has a size ready for its next switch to orthographic.
			Camera.main.orthographicSize = 2.2f;

            // The background comes back 1 s later, after the 0.8 s blend has ended.
            StartCoroutine("WaitOnSparkle");
		}
    }

    IEnumerator WaitOnSparkle() {

        yield return new WaitForSeconds(1f);
        _background.gameObject.SetActive(true);
    }

    public void ActiveSparkle(bool isActive) {

        _sparkleRenderer.DOKill();

        if(isActive) {
            _sparkleRenderer.DOFade(1f, 0.5f);
        }
        else {
            // Zero duration hides the sprite at once, while showing it takes 0.5 s.
            _sparkleRenderer.DOFade(0f, 0f);
        }
    }

	/// <summary>
	/// Lerps each of the 16 entries on its own, so a time of 0.5 gives the midpoint of every entry.
	/// </summary>
	static Matrix4x4 MatrixLerp(Matrix4x4 from, Matrix4x4 to, float time)
	{
		Matrix4x4 ret = new Matrix4x4();
		for (int i = 0; i < 16; i++)
			ret[i] = Mathf.Lerp(from[i], to[i], time);
		return ret;
	}
	
	IEnumerator LerpFromTo(Matrix4x4 src, Matrix4x4 dest, float duration)
	{
		float startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			Camera.main.projectionMatrix = MatrixLerp(src, dest, (Time.time - startTime) / duration);
			yield return true;
		}
		// The loop's last frame stops short of t = 1, so the target is assigned exactly at the
		// end.
		Camera.main.projectionMatrix = dest;
	}
	
	public Coroutine BlendToMatrix(Matrix4x4 targetMatrix, float duration)
	{
		// Starts from the camera's current matrix, so a blend cut off partway continues from
		// wherever it reached.
		return StartCoroutine(LerpFromTo(Camera.main.projectionMatrix, targetMatrix, duration));
	}
}
