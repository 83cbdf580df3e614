using UnityEngine;

/// <summary>
/// A jumping block. A hero on it is in jump mode (see PlayerState.Idle) and moves by swipes; the
/// block itself only tells the tutorial that Mongdang reached it.
/// </summary>
public class Jumping : MonoBehaviour
{
    public delegate void TutorialEvent();
    public event TutorialEvent OnJumping;

    private bool _isJumping;

    void OnCollisionEnter(Collision col)
    {
        if (OnJumping != null && !_isJumping && col.gameObject.Equals(GameManager.Instance.mongdang))
        {
            _isJumping = true;
            OnJumping();
        }
    }
}
