// Values are the numbers AppInfomation saves and the indexes of the text tables; the first name of a
// value is what ToString() gives. DefaultValue is no language (Loading keys its tables by ToString()).
public enum CountryCode
{
    Korea,
    Japan,
    USA,
    China,
    ETC,
    DefaultValue,
    KR = Korea,
    US = USA
}
