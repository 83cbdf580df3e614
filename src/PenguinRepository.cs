/// <summary>
/// A TransformRepository that also holds the nodes of a penguin's patrol.
/// </summary>
public class PenguinRepository : TransformRepository
{
    public Node[] _patrolNodes;
}
