using System.Text;
using Keiwando.BigInteger;

/// <summary>
/// Number and time formats for the UI.
/// </summary>
public static class UtilitySystem
{
    static readonly string[] metricSuffixes = { "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    /// <summary>
    /// "mm:ss" below an hour, "h:mm:ss" from one hour. Negative seconds count as 0.
    /// </summary>
    public static string ConvertSecondToFormatedTime(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        int hours = seconds / 3600;
        int minutes = (seconds % 3600) / 60;
        int secs = seconds % 60;
        if (hours > 0)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", hours, minutes, secs);
        }
        return string.Format("{0:D2}:{1:D2}", minutes, secs);
    }

    /// <summary>
    /// Digits grouped by three with ",": 1234567 gives "1,234,567".
    /// </summary>
    public static string GetFormattedCurrency(BigInteger value)
    {
        string digits;
        bool negative = SplitSign(value, out digits);
        var result = new StringBuilder();
        for (int i = 0; i < digits.Length; i++)
        {
            if (i > 0 && (digits.Length - i) % 3 == 0)
            {
                result.Append(',');
            }
            result.Append(digits[i]);
        }
        return (negative ? "-" : string.Empty) + result.ToString();
    }

    /// <summary>
    /// Under 1000 as is, else one decimal (cut, not rounded; dropped when 0) with K, M, B, T...:
    /// 1500 gives "1.5K", 2000000 gives "2M".
    /// </summary>
    public static string GetCurrencyWithMetric(BigInteger value)
    {
        string digits;
        bool negative = SplitSign(value, out digits);
        string sign = negative ? "-" : string.Empty;
        if (digits.Length <= 3)
        {
            return sign + digits;
        }
        int group = (digits.Length - 1) / 3;
        if (group > metricSuffixes.Length)
        {
            group = metricSuffixes.Length;
        }
        int integerLength = digits.Length - group * 3;
        string integerPart = digits.Substring(0, integerLength);
        char decimalDigit = digits[integerLength];
        string decimalPart = decimalDigit == '0' ? string.Empty : "." + decimalDigit;
        return sign + integerPart + decimalPart + metricSuffixes[group - 1];
    }

    static bool SplitSign(BigInteger value, out string digits)
    {
        digits = value.ToString();
        if (digits.StartsWith("-"))
        {
            digits = digits.Substring(1);
            return true;
        }
        return false;
    }
}
