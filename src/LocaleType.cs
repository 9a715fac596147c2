/// <summary>
/// Two locale values: zh_ch is 0 and en_us is 1.
/// </summary>
public enum LocaleType
{
    zh_ch = 0,
    en_us = 1,
}
