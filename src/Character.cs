/*
 * Base for characters: holds an animator, rigidbody, cached transform, home pose and movement
 * flags, and hooks save and load into GameManager events. Init must run before RegisterEvent,
 * since it fills _gameManager; each RegisterEvent adds one more subscription that only a matching
 * ReleaseEvent removes. ChangeSkin ignores its name argument and only falls back to the first
 * _animSource entry when anim is unassigned.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public Animator anim;
    public Animator[] _animSource;

    public Rigidbody rigidBody;

    protected GameSkinManager _skinManager;

    protected GameManager _gameManager;

    protected Transform _transform;

    protected Vector3 _homePosition;

    protected Quaternion _homeRotation;

    protected float _moveSpeed;

    protected bool _isMoveTo;

    protected bool _isSave;

    protected float _animationSpeed = 1;

    public Transform GetTransform()
    {
        return _transform;
    }

    public Vector3 GetHomePosition()
    {
        return _homePosition;
    }

    public Quaternion GetHomeRotation()
    {
        return _homeRotation;
    }

    public void SetIsMoveTo(bool isMoveTo)
    {
        _isMoveTo = isMoveTo;
    }

    public bool GetIsMoveTo()
    {
        return _isMoveTo;
    }

    public float GetMoveSpeed()
    {
        return _moveSpeed;
    }

    public void SetMoveSpeed(float moveSpeed)
    {
        _moveSpeed = moveSpeed;
    }

    public float GetAnimationSpeed()
    {
        return _animationSpeed;
    }

    public virtual void Init()
    {
        _gameManager = Singleton<GameManager>.Instance;
        _skinManager = GetComponent<GameSkinManager>();

        ChangeSkin(tag);
    }

    public void RegisterEvent()
    {
        _gameManager.OnSave += SaveInformation;
        _gameManager.OnLoad += LoadInformation;
    }

    public void ReleaseEvent()
    {
        _gameManager.OnSave -= SaveInformation;
        _gameManager.OnLoad -= LoadInformation;
    }

    public virtual void SaveInformation()
    {
        // Both handlers are virtual; here saving only raises _isSave and loading does nothing.
        _isSave = true;
    }

    public virtual void LoadInformation()
    {
    }

    private void ChangeSkin(string name)
    {
        if (anim == null)
        {
            anim = _animSource[0];
        }
    }
}
