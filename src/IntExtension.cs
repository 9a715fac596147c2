/// <summary>
/// Writes a non-negative int in Chinese numerals, e.g. 10 "十", 50020 "五万零二十".
/// </summary>
public static class IntExtension
{
    const string Digits = "零一二三四五六七八九";
    static readonly string[] Units = { "", "十", "百", "千" };
    static readonly string[] Groups = { "", "万", "亿" };

    public static string ToChinese(this int number)
    {
        string digits = number.ToString();
        string result = "";
        bool zero = false;
        for (int i = 0; i < digits.Length; i++)
        {
            int digit = digits[i] - '0';
            int pos = digits.Length - 1 - i;
            if (digit == 0)
            {
                // A zero only sets a flag, so a single "零" goes before the next nonzero digit:
                // runs of zeros collapse and trailing zeros write nothing.
                zero = result.Length > 0;
            }
            else
            {
                result += (zero ? "零" : "") + Digits[digit] + Units[pos % 4];
                zero = false;
            }
            // Adds 万 or 亿 only when that four-digit group is nonzero, e.g. 100000000 gives "一亿"
            // with no 万.
            if (pos % 4 == 0 && pos > 0 && (number / (pos == 4 ? 10000 : 100000000)) % 10000 != 0)
            {
                result += Groups[pos / 4];
            }
        }
        // Drops the leading 一 of 10–19, e.g. 15 gives "十五".
        if (result.StartsWith("一十"))
        {
            result = result.Substring(1);
        }
        return result.Length == 0 ? "零" : result;
    }
}
