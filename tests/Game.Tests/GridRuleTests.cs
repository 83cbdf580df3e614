using System.Collections;
using UnityEngine;
using Xunit;

public class GridRuleTests
{
    static Node At(float x, float z) => MapPlayTests.At(x, z);

    // GridManager writes floor tiles as NodeType.Floor and a yaw-0 incline as Direction.Forward; the
    // neighbour rules test Empty and Common. The aliases keep both meanings one value.
    [Fact]
    public void FloorIsWalkedAsEmptyAndAForwardInclineIsClimbedAsCommon()
    {
        MapPlayTests.Play("0;10;GrassFloor_5,0,9_0;GrassFloor_3,0,9_0;GrassFloor_5,0,7_0;Incline_3,2,7_0,0,0;GrassFloor_3,2,5_0;Mongdang_5,1,9_0,0,0");
        Assert.Equal(NodeType.Empty, At(3, 9).GetNodeType());
        Assert.Equal(Direction.Common, At(3, 7).GetDirection());
        // The slope is climbed by a step towards -z only: from (3,9), not from (5,7) beside it.
        ArrayList path = AStar.FindPath(null, null, At(5, 9).Copy(), At(3, 5).Copy());
        Assert.Equal(new[] { At(5, 9), At(3, 9), At(3, 7), At(3, 5) }, path.ToArray());
        GameManager.Instance.ClickGround(At(3, 5).tileObj);
        Engine.Run(3);
        Assert.True(Vector3.Distance(new Vector3(3, 3, 5), GameManager.Instance.mongdangTransform.position) < 0.05f);
    }
}
