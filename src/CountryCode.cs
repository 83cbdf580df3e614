// Values are the numbers AppInfomation saves and the indexes of the text tables; the first name of a
// value is what ToString() gives. DefaultValue is the default value, Korea, which Loading tests
// for the Korean texts (it keys its tables by ToString()).
public enum CountryCode
{
    Korea,
    Japan,
    USA,
    China,
    ETC,
    DefaultValue = Korea,
    KR = Korea,
    US = USA
}
