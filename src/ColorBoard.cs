/*
 * Keeps a colour on a board, advances it each time any collider enters its trigger, and raises
 * OnCheckColor with the new colour; it also raises the event once, half a second after enabling.
 * ColorBoardWall listens to this event.
 */
using UnityEngine;
using System.Collections;

public class ColorBoard : Board
{
	public delegate void ColorBoardEvent(BoardColor colorName);
	public event ColorBoardEvent OnCheckColor;
	
    public BoardColor _setColor;
    private BoardColor _color;

    public int _colorCount = 3;

    public void SetColor(BoardColor color)
    {
        _color = color;
    }

    public BoardColor GetColor()
    {
        return _color;
    }
    
    /// <summary>
    /// Tints the sprite from the inspector colour; a colour outside the four listed leaves the
    /// sprite as it is.
    /// </summary>
    void Awake()
    {
        switch (_setColor)
        {
            case BoardColor.white :
                _spriteRenderer.color = Color.white;
                break;
            case BoardColor.red :
                _spriteRenderer.color = Color.red;
                break;
            case BoardColor.blue :
                _spriteRenderer.color = Color.blue;
                break;
            case BoardColor.green :
                _spriteRenderer.color = Color.green;
                break;
        }

        _color = _setColor;
    }

    void OnEnable()
    {
        StartCoroutine("CheckOpenDoor");
    }

    /// <summary>
    /// The delay lets listeners that subscribe in Start, such as ColorBoardWall, be attached before
    /// the first event.
    /// </summary>
    IEnumerator CheckOpenDoor()
    {
        yield return new WaitForSeconds(0.5f);
        
        OnCheckColor(_color);
    }
    
    void OnTriggerEnter(Collider col)
    {
        ChangeColor();
    }

    /// <summary>
    /// The next colour comes from the sprite colour, not _color. With three colours it runs white,
    /// red, blue, green, red; otherwise red and blue alternate after white.
    /// </summary>
    private void ChangeColor()
    {
        if (_colorCount == 3)
        {
            if (_spriteRenderer.color == Color.white || _spriteRenderer.color == Color.green)
            {
                _spriteRenderer.color = Color.red;
                _color = BoardColor.red;
            }
            else if (_spriteRenderer.color == Color.red) 
            {
                _spriteRenderer.color = Color.blue;
                _color = BoardColor.blue;
            }
            else if (_spriteRenderer.color == Color.blue)
            {
                _spriteRenderer.color = Color.green;
                _color = BoardColor.green;
            }
        }
        else
        {
            if (_spriteRenderer.color == Color.white || _spriteRenderer.color == Color.blue)
            {
                _spriteRenderer.color = Color.red;
                _color = BoardColor.red;
            }
            else if (_spriteRenderer.color == Color.red)
            {
                _spriteRenderer.color = Color.blue;
                _color = BoardColor.blue;
            }
        }
        
        OnCheckColor(_color);
    }
}
