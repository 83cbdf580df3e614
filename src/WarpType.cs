// Saved maps store ToString() and read it back with Enum.Parse; A is declared first so it prints "A".
public enum WarpType
{
    A,
    B,
    AB,
    Entrance = A
}
