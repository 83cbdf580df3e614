using System;
using Xunit;

public class EnumTests
{
    // Saved keys, table keys and saved maps are built from these names; an alias must not change them.
    [Fact]
    public void AliasesKeepTheNamesTheCodeSavesAndReadsBack()
    {
        Assert.Equal("StageClearGrass", "StageClear" + Section.Grassland);
        Assert.Equal("Korea", CountryCode.KR.ToString());
        Assert.Equal("USA", CountryCode.US.ToString());
        Assert.Equal("A", WarpType.Entrance.ToString());
        Assert.Equal(WarpType.AB, Enum.Parse(typeof(WarpType), WarpType.AB.ToString()));
        Assert.Equal("Form00", MongdangSkin.Default.ToString());
        Assert.Equal(3, (int)MongdangSkin.Count);
        Assert.Equal(2, (int)DuckchunSkin.COUNT);
    }
}
