using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Three grass floors in a row at x = 3, 5 and 7, with the hero on the first one facing +x.
    /// </summary>
    const string Row = "0;10;GrassFloor_3,0,5_0;GrassFloor_5,0,5_0;GrassFloor_7,0,5_0;Mongdang_3,1,5_0,90,0";

    static Node At(float x, float y, float z) => GridManager.Instance.GetNode(new Vector3(x, y, z));

    static Vector3 Hero => GameManager.Instance.mongdangTransform.position;

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

    [Fact]
    public void TapWalksMongdangAlongThePathToTheTile()
    {
        // No tile at (3,7): the way to (3,9) goes round by x = 5.
        Run.MapPlay("0;10;GrassFloor_3,0,5_0;GrassFloor_5,0,5_0;GrassFloor_5,0,7_0;GrassFloor_5,0,9_0;GrassFloor_3,0,9_0;Mongdang_3,1,5_0,0,0");
        GameManager.Instance.ClickGround(At(3, 0, 9).tileObj);
        // The highest x shows that the hero went round by x = 5 rather than straight up.
        float maxX = 0;
        for (int i = 0; i < 240; i++)
        {
            Engine.Step();
            maxX = Mathf.Max(maxX, Hero.x);
        }
        Near(new Vector3(3, 1, 9), Hero);
        Assert.Equal(5, maxX, 1);
        // After the walk, the target node holds the hero and the start node is empty.
        Assert.Equal(GameManager.Instance.mongdang, At(3, 0, 9).charObj);
        Assert.Equal(NodeCharacter.Empty, At(3, 0, 5).GetNodeCharacter());
    }

    [Fact]
    public void WallAndHighTileAreNotEntered()
    {
        Run.MapPlay(Row + ";Wall_5,1,5_0,90,0_0;GrassFloor_3,4,7_0");
        // The wall at (5,5) blocks the only way to (7,5).
        GameManager.Instance.ClickGround(At(7, 0, 5).tileObj);
        Engine.Run(2);
        // The tile at (3,7) is raised to height 4, so no path reaches it.
        GameManager.Instance.ClickGround(At(3, 0, 7).tileObj);
        Engine.Run(2);
        Near(new Vector3(3, 1, 5), Hero);
        Assert.Equal(PlayerStateType.Idle, GameManager.Instance.playerClass.curState);
    }

    [Fact]
    public void ReachingTheGoalClearsTheStage()
    {
        // This adds a goal on the last floor of the row.
        Run.MapPlay(Row.Replace("GrassFloor_7,0,5_0", "GrassFloor_7,0,5_0;MapEditorGoal_7,1,5_0,270,0"));
        GameManager.Instance.ClickGround(GameObject.FindWithTag("MapEditorGoal"));
        Engine.Run(4);
        Assert.True(GameManager.Instance.mongdangClear);
        Assert.True(GameManager.Instance.stageClear);
    }

    [Fact]
    public void TapOnANeighbouringBoxPushesIt()
    {
        Run.MapPlay(Row + ";Box_5,1,5_0");
        GameObject box = GameObject.FindWithTag("Box");
        GameManager.Instance.ClickGround(box);
        Engine.Run(2);
        // The box moves one tile away from the hero, from (5,5) to (7,5), and the hero does not
        // move.
        Near(new Vector3(7, 1, 5), box.transform.position);
        Assert.Equal(box, At(7, 0, 5).charObj);
        Assert.Equal(NodeCharacter.Empty, At(5, 0, 5).GetNodeCharacter());
        Near(new Vector3(3, 1, 5), Hero);
    }
}
