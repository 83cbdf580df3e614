/*
 * Stores per-skin integer values for two character kinds, and the selected skin for five kinds,
 * all in static fields. Because the state is static, every SkinManager component reads and writes
 * the same data, and it outlives any one of them. The instance methods only forward to that state.
 * Set adds or overwrites an entry, HasKey reports whether an entry exists, and Get reads it. The
 * values use obscured int and bool types.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class SkinManager : Singleton<SkinManager>
{
    protected static Dictionary<MongdangSkin, ObscuredInt> _mongdangSkinList = new Dictionary<MongdangSkin, ObscuredInt>();
    protected static Dictionary<DuckchunSkin, ObscuredInt> _duckchunSkinList = new Dictionary<DuckchunSkin, ObscuredInt>();

    protected static MongdangSkin _selectedMongdangSkin = MongdangSkin.Form00;
    /// <summary>
    /// These four have no initializer, so each starts at its enum's zero value, while the Mongdang
    /// choice starts at Form00.
    /// </summary>
    protected static DuckchunSkin _selectedDuckchunSkin;
    protected static PenguinASkin _selectedPenguinASkin;
    protected static PenguinBSkin _selectedPenguinBSkin;
    protected static PenguinCSkin _selectedPenguinCSkin;

    #region mongdang_func
    public void SetMongdangSkin(MongdangSkin skin, ObscuredInt value)
    {
        // Indexer assignment adds a missing skin or replaces its value, so repeated calls keep
        // only the last value.
        _mongdangSkinList[skin] = value;
    }

    public ObscuredInt GetMongdangSkin(MongdangSkin skin)
    {
        // Reading a skin that was never set throws KeyNotFoundException, so HasKeyMongdangSkin is
        // the guard.
        return _mongdangSkinList[skin];
    }

    public ObscuredBool HasKeyMongdangSkin(MongdangSkin skin)
    {
        return _mongdangSkinList.ContainsKey(skin);
    }
    #endregion

    #region duckchun_func
    public void SetDuckchunSkin(DuckchunSkin skin, ObscuredInt value)
    {
        _duckchunSkinList[skin] = value;
    }

    public ObscuredInt GetDuckchunSkin(DuckchunSkin skin)
    {
        // This throws KeyNotFoundException for an unset skin, just like the Mongdang getter.
        return _duckchunSkinList[skin];
    }

    public ObscuredBool HasKeyDuckchunSkin(DuckchunSkin skin)
    {
        return _duckchunSkinList.ContainsKey(skin);
    }
    #endregion

    #region selected skin
    public MongdangSkin GetSelectedMongdangSkin()
    {
        return _selectedMongdangSkin;
    }

    public DuckchunSkin GetSelectedDuckchunSkin()
    {
        return _selectedDuckchunSkin;
    }

    public PenguinASkin GetSelectedPenguinASkin()
    {
        return _selectedPenguinASkin;
    }

    public PenguinBSkin GetSelectedPenguinBSkin()
    {
        return _selectedPenguinBSkin;
    }

    public PenguinCSkin GetSelectedPenguinCSkin()
    {
        return _selectedPenguinCSkin;
    }
    #endregion
}
