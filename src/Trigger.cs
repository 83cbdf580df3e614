/*
 * Base for grid objects that react to heroes. It holds the hero, node, highlight and GameManager
 * references, and its virtual focus and trigger hooks are overridden by subclasses. Init must run
 * before RegisterEvent, since it fetches the GameManager. RegisterEvent then subscribes
 * SaveInformation and LoadInformation to the save and load events, and ReleaseEvent undoes this.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
	protected Player player;
    protected Transform playerTransform;
	protected Transform _thisTransform;
	
	protected GameManager _gameManager;

	/// <summary>
	/// Set by SaveInformation, so subclasses can tell in LoadInformation whether any save happened
	/// since Init.
	/// </summary>
	protected bool _isSave;

	/// <summary>
	/// Static, so one altar count is shared by every trigger and subclass.
	/// </summary>
	protected static int _altarNumber;

	protected virtual void TriggerFocus(GameObject obj)
    {
        try{Singleton<SoundManager>.Instance.PlayOneShotFX(Singleton<GameSoundManager>.Instance.popIcon);} catch {}
    }

    protected virtual void TriggerOn1()
    {

    }

    protected virtual void TriggerOn2()
    {

    }
    
	protected Node _thisNode;
	[SerializeField] protected Highlight _highlight;

	public Node GetThisNode()
	{
		return _thisNode;
	}
	
	public Highlight GetHighlight()
	{
		return _highlight;
	}
	
	public void SetThisNode(Node thisNode)
	{
		_thisNode = thisNode;
	}

	public virtual void SaveInformation ()
	{
        _isSave = true;
	}

	public virtual void LoadInformation ()
	{

	}

	public virtual void Init ()
	{
		_gameManager = Singleton<GameManager>.Instance;

		_isSave = false;
	}

	public void RegisterEvent ()
	{
		_gameManager.OnSave += SaveInformation;
		_gameManager.OnLoad += LoadInformation;
	}

	public void ReleaseEvent ()
	{
		_gameManager.OnSave -= SaveInformation;
		_gameManager.OnLoad -= LoadInformation;
	}
}
