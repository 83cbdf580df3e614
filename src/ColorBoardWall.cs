/*
 * Opens a gate when all its linked colour boards show the wall's colour and closes it otherwise,
 * rechecking whenever any board reports a colour.
 */
using UnityEngine;

public class ColorBoardWall : BoardWall
{
    private static int _number;
    public BoardColor _color;
    public ColorBoard[] _colorBoard;

    void Start()
    {
        _thisNode = Singleton<GridManager>.Instance.GetNode(transform.position);
        
        for (int i = 0; i < _colorBoard.Length; i++)
        {
            _colorBoard[i].OnCheckColor += CheckColor;
        }

        _thisTransform = _gate.transform;
        SetDoorColor();
    }

    void OnDisable()
    {
        for (int i = 0; i < _colorBoard.Length; i++)
        {
            _colorBoard[i].OnCheckColor -= CheckColor;
        }
    }

    private void SetDoorColor()
    {
        switch (_color)
        {
            case BoardColor.red:
                _highlight.SetMaterialColor(Color.red);
                break;
            case BoardColor.blue:
                _highlight.SetMaterialColor(Color.blue);
                break;
            case BoardColor.green:
                _highlight.SetMaterialColor(Color.green);
                break;
        }
    }

    /// <summary>
    /// Checks that every board holds the reported colour, stopping at the first mismatch by moving
    /// i past the end. E.g. two red boards and a red wall open on a red report; a later blue report
    /// closes it. With no boards, the wall opens whenever the reported colour is its own.
    /// </summary>
    private void CheckColor(BoardColor colorName)
    {
        bool allMatch = true;
        
        for (int i = 0; i < _colorBoard.Length; i++)
        {
            if (colorName.Equals(_colorBoard[i].GetColor()))
            {
                allMatch = true;
            }
            else
            {
                allMatch = false;
                i = _colorBoard.Length;
            }
        }

        if (allMatch && colorName.Equals(_color))
        {
            StartCoroutine("WallOpen");
        }
        else
        {
            StartCoroutine("WallClose");
        }
    }
}
