// The first name of a value is what ToString() gives ("Grass" for "StageClearGrass", "GoToGrass").
public enum Section
{
    Grass,
    Desert,
    Jungle,
    Lava,
    Ice,
    Chaos,
    COUNT,
    Total = COUNT,
    None,
    Grassland = Grass
}
