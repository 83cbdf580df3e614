// Names equal the collider tags that TouchEvent compares with ToString().
public enum Map
{
    Main,
    Section,
    BlackHole,
    Satellite
}
