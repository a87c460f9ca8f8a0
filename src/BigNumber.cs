/*
 * Stores a number of any size as a BigInteger integer part plus a double fraction dc kept in
 * [0,1), so negative values borrow one from the integer part. The serialized text field value is
 * parsed into those parts lazily: every operator, cast and ToString first calls
 * updateFromInspector, which parses value if the instance is not yet set up, takes name as a
 * PlayerPrefs key prefix, loads any saved value once and rewrites value as plain text. Multiply,
 * divide and power go through floatToBig, which scales a number to a whole BigInteger with a count
 * of decimal places, and split the result back into integer and fraction. One suffix list serves
 * both for reading suffixed text and for the short display of ToString.
 */
using NaughtyAttributes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public class BigNumber
{
    const int MaxDecimalPoints = 3;
    /// <summary>
    /// Number of fraction digits written by ToString2, both in the plain text and after the point
    /// of the suffixed form.
    /// </summary>
    const int MaxNumbers = 3;
    /// <summary>
    /// Writes up to fifteen fraction digits and drops trailing zeros; used to split doubles and to
    /// scale dc.
    /// </summary>
    const string DecimalFormat = "0.###############";
    /// <summary>
    /// Count of decimal places folded into bigInteger by floatToBig; only meaningful on the
    /// temporary it returns, and reset to zero on each product, power or quotient.
    /// </summary>
    [System.NonSerialized]
    int dPoints;

    /// <summary>
    /// Integer part, the floor of the value: -2.25 is held as -3 with dc 0.75.
    /// </summary>
    [System.NonSerialized]
    BigInteger bigInteger;

    [System.NonSerialized]
    double dc;

    /// <summary>
    /// Null until the parts are set; updateFromInspector parses the value text only while it is
    /// null, and init, SetValue2 and the first sync set it to the empty string.
    /// </summary>
    [System.NonSerialized]
    string vv;

    /// <summary>
    /// Prefix of the PlayerPrefs keys used by save and load, taken from name on the first sync when
    /// no constructor set it; a null or empty prefix turns saving and loading off.
    /// </summary>
    [System.NonSerialized]
    string _name;

    /// <summary>
    /// Makes updateFromInspector call load only once per instance.
    /// </summary>
    [System.NonSerialized]
    bool loaded;

    public string name = "";

    /// <summary>
    /// Serialized text in any form the string cast reads, such as "12.5" or "1.5k"; read on first
    /// sync, then rewritten by updateValue as plain digits with up to three fraction digits.
    /// </summary>
    public string value = "0";

    /// <summary>
    /// Suffixes shared by all instances, each step a factor of 1000: K, M, B, T, then AA to ZZ, AAA
    /// to ZZZ and so on, 4 + 50 * 26 = 1304 entries.
    /// </summary>
    [System.NonSerialized]
    static List<string> vahed;
    [System.NonSerialized]

    const string Alphabets = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    static void createVahed()
    {
        if (vahed == null)
        {
            vahed = new List<string>() { "K", "M", "B", "T"};
            for (int j = 0; j < 50; j++)
            {
                foreach (var item in Alphabets)
                {
                    // The pass with j = 0 adds AA to ZZ, j = 1 adds AAA to ZZZ, so list order
                    // follows growing powers of 1000.
                    vahed.Add(new string(item, j + 2));

                };
            }
        }
    }

    /// <summary>
    /// Setting vv marks a constructed instance as set up, so a later sync will not overwrite its
    /// parts from the value text.
    /// </summary>
    private void init()
    {
        vv = "";
        createVahed();
    }

    /// <summary>
    /// Plain form without suffix; does nothing until vv is set.
    /// </summary>
    public void updateValue()
    {
        if (vv != null)
        {
            this.value = this.ToString2(false, false);
        }
    }

    /// <summary>
    /// Order matters: parse the value text into the parts if not yet done, take name as the key
    /// prefix, load any saved value once over the parsed one, then rewrite value from the result.
    /// </summary>
    private void updateFromInspector() {
    createVahed();

    if (this.vv == null)
    {
        // Empty text counts as zero; the cast reads plain, decimal or suffixed text.
        BigNumber tmp = (value.Length > 0 ? value : "0");
        this.bigInteger = tmp.bigInteger;
        this.dc = tmp.dc;
        this.vv = "";
    };

    if (_name == null) _name = this.name;

    if (!loaded){
        load();
        loaded = true;
    };
    this.updateValue();
}

    [UnityEngine.RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad()
    {
    }

    /// <summary>
    /// Because loaded stays false, the first sync of this copy loads any value saved under name
    /// over the copied parts.
    /// </summary>
    public BigNumber(BigNumber value, string name)
    {
        value.updateFromInspector();
        this.bigInteger = value.bigInteger;
        this.vv = value.vv;
        this.dc = value.dc;
        this.value = value.value;
        this._name = name;

        init();
    }

    /// <summary>
    /// _name stays null until the copy's first sync takes it from name, which is empty by default,
    /// so this copy reads and writes no saved value unless name is set.
    /// </summary>
    public BigNumber(BigNumber value)
    {
        value.updateFromInspector();
        this.bigInteger = value.bigInteger;
        this.vv = value.vv;
        this.dc = value.dc;
        this.value = value.value;

        init();
    }

    /// <summary>
    /// vv stays null, so the first sync parses value, "0" by default, and then loads any value
    /// saved under name.
    /// </summary>
    public BigNumber(string name)
    {
        this._name = name;
    }

    private BigNumber (BigInteger value)
    {
        this.bigInteger = value;

        init();
    }

    public BigNumber(int value)
    {
        this.bigInteger = new BigInteger(value);

        init();
    }

    public BigNumber(long value)
    {
        this.bigInteger = new BigInteger(value);

        init();
    }

    /// <summary>
    /// BigInteger(float) drops the fraction and dc stays 0: 2.7f gives 2, -2.7f gives -2.
    /// </summary>
    public BigNumber(float value)
    {
        init();
        this.bigInteger = new BigInteger(value);
    }

    public BigNumber(double value)
    {
        init();
        // Splits the invariant text of the double at the separator; the format writes every
        // digit, never the exponent form such as "1E+20".
        string tmp = value.ToString(DecimalFormat, CultureInfo.InvariantCulture).Replace("/", ".");

        if (tmp.IndexOf(".") > 0)
        {
            this.bigInteger = BigInteger.Parse(tmp.Remove(tmp.IndexOf(".")));
            this.dc = double.Parse("0" + tmp.Remove(0, tmp.IndexOf(".")), CultureInfo.InvariantCulture);
            // A negative value borrows one, so dc stays in [0,1): -0.5 is -1 + 0.5.
            if (value < 0)
            {
                this.bigInteger -= 1;
                this.dc = 1 - this.dc;
            }
        }
        else
        {
            // Whole values, negatives included, have no fraction to borrow for.
            this.bigInteger = BigInteger.Parse(tmp);
            this.dc = 0;
        };
    }

    public BigNumber(decimal value)
    {
        init();
        // As with float, the fraction of the decimal is dropped.
        this.bigInteger = new BigInteger(value);
    }

    /// <summary>
    /// save runs first, so the copied parts are stored under this instance's key; updateValue then
    /// rewrites the text only if vv is already set.
    /// </summary>
    public void SetValue(BigNumber value)
    {
        value.updateFromInspector();
        this.bigInteger = value.bigInteger;
        this.dc = value.dc;

        save();
        updateValue();
    }

    /// <summary>
    /// Reads only the integer part saved under b's key, and only if that key exists; dc is left as
    /// it was. The text is written with the default ToString2 arguments, so value holds the
    /// suffixed form, which the string cast reads back.
    /// </summary>
    public void SetValue2( BigNumber b)
    {
        if (b._name != null && b._name.Length > 0)
        {
            string tmpName = b._name + "_property";
            if (PlayerPrefs.HasKey (tmpName)) {
                this.bigInteger = BigInteger.Parse (PlayerPrefs.GetString (tmpName));
                this.vv = "";
                this.value = this.ToString2 ();
            };
        };
    }

    public static implicit operator BigNumber (string value)
    {
        createVahed();
        // Uppercasing makes the lowercase suffixes written by ToString2 readable.
        value = value.ToUpper();
        

        Regex regexAlpha = new Regex(@"[A-Z]+");
        var match = regexAlpha.Match(value);
        if (match.Success)
        {
            // One more than the list index, since each step adds three zeros: K gives 1, M 2, AA
            // 5; an unknown letter run gives -1 + 1 = 0, so nothing is padded.
            int alphabetIndex = vahed.FindIndex(x => x == match.Value) + 1;

            Regex regexNumber = new Regex("\\d+");
            MatchCollection numberMatches = regexNumber.Matches(value);

            // The whole suffix, such as "AA", is removed, and the recursive cast reads the digits.
            value = value.Replace(match.Value, "").Replace(".","");
            // Pads with three zeros per suffix step after the first digit run. For example, "1.5K"
            // becomes "15" and then "1500", because padding counts only the 1 before the dot.
            value = value.PadRight(numberMatches[0].Value.Length + alphabetIndex * 3, '0');

            // The recursive cast reads the padded digits as a plain integer: for "12.345M", M
            // gives 2, the first digit run "12" has length 2, and "12345" is padded to 2 + 6 = 8
            // digits, 12345000.
            return (BigNumber)value;
        }
        else
        {
            // A dot after the first character goes through the double constructor, so the fraction
            // lands in dc.
            if (value.IndexOf('.') > 0)
            {
                return new BigNumber(double.Parse(value, CultureInfo.InvariantCulture));
            }
            else
            {
                return new BigNumber(BigInteger.Parse(value));
            };
        };
        
    }

    public static implicit operator BigNumber (byte value)
    {
        return new BigNumber((int)value);
    }

    public static implicit operator BigNumber (short value)
    {
        return new BigNumber((int)value);
    }

    public static implicit operator BigNumber (int value)
    {
        return new BigNumber(value);
    }

    public static implicit operator BigNumber (double value)
    {
        return new BigNumber(value);
    }

    /// <summary>
    /// Only the integer part is converted; the BigInteger cast throws OverflowException when it
    /// does not fit.
    /// </summary>
    public static explicit operator Int32 (BigNumber value)
    {
        value.updateFromInspector();
        return (int)value.bigInteger;
    }

    public static explicit operator Int64 (BigNumber value)
    {
        value.updateFromInspector();
        return (long)value.bigInteger;
    }

    /// <summary>
    /// Adds the fraction back: -3 with dc 0.75 gives -2.25.
    /// </summary>
    public static explicit operator double (BigNumber value)
    {
        value.updateFromInspector();
        return (double)value.bigInteger + value.dc;
    }

    /// <summary>
    /// Scales to an integer first: 1.5 becomes 15 with one place, 15^2 = 225, and dividing by 10^(1
    /// * 2) gives 2 with remainder 25, read back as dc 0.25. BigInteger.Pow throws
    /// ArgumentOutOfRangeException for a negative exponent.
    /// </summary>
    public static BigNumber operator ^(BigNumber left, int exponent)
    {
        left.updateFromInspector();

        BigNumber ret = left.floatToBig();

        var scaledPower = BigInteger.Pow(ret.bigInteger, exponent);

        BigInteger tmpDivider = 10;
        tmpDivider = BigInteger.Pow(tmpDivider, ret.dPoints * exponent);

        ret.bigInteger = scaledPower / tmpDivider;
        // The remainder is left-padded to the full place count so leading zeros survive: remainder
        // 5 with three places reads as 0.005.
        ret.dc = double.Parse ("0." + (scaledPower % tmpDivider).ToString ().PadLeft (ret.dPoints * exponent, '0'), CultureInfo.InvariantCulture);
        ret.dPoints = 0;
        return ret;
    }

    public static BigNumber operator -(BigNumber value)
    {
        value.updateFromInspector();
        // A new instance, 0 - value, so the operand is left as it is and the fraction is borrowed.
        return (BigNumber)0 - value;
    }

    public static BigNumber operator +(BigNumber value)
    {
        value.updateFromInspector();
        return value;
    }

    /// <summary>
    /// Changes the operand in place and returns it, so every reference to the instance sees the new
    /// value; dc is kept.
    /// </summary>
    public static BigNumber operator ++(BigNumber value)
    {
        value.updateFromInspector();
        value.bigInteger = value.bigInteger + BigInteger.One;
        return value;
    }
    public static BigNumber operator --(BigNumber value)
    {
        value.updateFromInspector();
        value.bigInteger = value.bigInteger - BigInteger.One;
        return value;
    }

    /// <summary>
    /// Fractions are added first; the double constructor splits a sum in [0,2) into a carry and a
    /// new fraction. For 1.75 + 2.5, the sum 1.25 gives carry 1 and dc 0.25, then 1 + 1 + 2 = 4,
    /// result 4.25.
    /// </summary>
    public static BigNumber operator +(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        BigNumber ret = (BigNumber)(left.dc + right.dc);
        ret.bigInteger = ret.bigInteger + (left.bigInteger + right.bigInteger);
        return ret;
    }

    public static BigNumber operator -(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        // A negative fraction difference borrows one from the integer part, so dc stays in [0,1).
        BigNumber ret = (BigNumber)(left.dc - right.dc + 1);
        // For 3.25 - 1.75: 0.25 - 0.75 + 1 = 0.5 splits into 0 and 0.5, then 0 - 1 + (3 - 1) = 1,
        // result 1.5.
        ret.bigInteger = ret.bigInteger - 1 + (left.bigInteger - right.bigInteger);
        return ret;
    }


    /// <summary>
    /// Returns a new number equal to this value times 10^dPoints, with dPoints the count of digits
    /// in dc's text; the instance itself is not changed. 3.25 gives 325 with dPoints 2, and -2.25,
    /// held as -3 and 0.75, gives -300 + 75 = -225. A zero fraction returns the integer part with
    /// dPoints 0.
    /// </summary>
    BigNumber floatToBig()
    {
        BigNumber ret = (BigNumber)0;
        if (dc > 0)
        {
            BigNumber tmpTen = (BigNumber)10;
            // Counts the digits after the separator in dc's invariant text, which has no exponent
            // form. Both "." and "/" are accepted as the separator.
            string dcText = dc.ToString(DecimalFormat, CultureInfo.InvariantCulture);
            var valueLen = dcText.Substring(Math.Max(dcText.IndexOf("."), dcText.IndexOf("/"))).Length - 1;
            ret.bigInteger = (bigInteger * BigInteger.Pow(tmpTen.bigInteger, valueLen));
            // Removing the leading "0." leaves the fraction digits and the parse drops their
            // leading zeros, so "0.05" adds 5 at scale 100.
            ret.bigInteger += BigInteger.Parse(dcText.Replace("0.", "").Replace("0/", ""));
            ret.dPoints = valueLen;
        }
        else
        {
            ret.bigInteger = bigInteger;
        };
        return ret;
    }

    /// <summary>
    /// Multiplies the scaled integers and splits by 10 to the sum of places: 1.5 * 2.25 is 15 * 225
    /// = 3375, and dividing by 10^3 gives 3 and remainder 375, so 3.375.
    /// </summary>
    public static BigNumber operator *(BigNumber left, BigNumber right)
    {
        
        right.updateFromInspector();
        left.updateFromInspector();

        BigNumber leftRet = left.floatToBig();
        BigNumber rightRet = right.floatToBig();

        var scaledProduct = leftRet.bigInteger * rightRet.bigInteger;

        BigInteger tmpDivider = 10;
        tmpDivider =  BigInteger.Pow (tmpDivider, leftRet.dPoints + rightRet.dPoints);

        leftRet.bigInteger = scaledProduct / tmpDivider;
        leftRet.dc = double.Parse ("0." + (scaledProduct % tmpDivider).ToString ().PadLeft (leftRet.dPoints + rightRet.dPoints, '0'), CultureInfo.InvariantCulture);
        leftRet.dPoints = 0;
        return leftRet;
    }

    /// <summary>
    /// Scales the dividend by 10^(5 + divisor places) so the integer quotient carries five extra
    /// digits: for 7 / 2, 700000 / 2 = 350000, split by 10^5 into 3 and remainder 50000, dc 0.5.
    /// Digits past that are cut off. A zero divisor makes the BigInteger division throw
    /// DivideByZeroException.
    /// </summary>
    public static BigNumber operator /(BigNumber dividend, BigNumber divisor)
    {
        dividend.updateFromInspector();
        divisor.updateFromInspector();

        BigInteger tenMultipller = 10;
        BigNumber retLeft = dividend.floatToBig();
        BigNumber retRight = divisor.floatToBig();

        tenMultipller = BigInteger.Pow(tenMultipller, 5 + retRight.dPoints);

        retLeft.bigInteger = retLeft.bigInteger * tenMultipller;

        var result = retLeft.bigInteger / retRight.bigInteger;

        tenMultipller = 10;
        // retLeft.dPoints still holds the dividend's places, since only bigInteger changed, and
        // the quotient is scaled by 10^(5 + those places).
        tenMultipller = BigInteger.Pow(tenMultipller, 5 + retLeft.dPoints);
        retLeft.bigInteger = result / tenMultipller;
        retLeft.dc = double.Parse("0." + (result %  tenMultipller).ToString ().PadLeft (5 + retLeft.dPoints, '0'), CultureInfo.InvariantCulture);
        retLeft.dPoints = 0;

        return retLeft;

    }

    /// <summary>
    /// Integer parts only, both fractions ignored; the BigInteger remainder takes the dividend's
    /// sign, so -7 % 3 is -1.
    /// </summary>
    public static BigNumber operator %(BigNumber dividend, BigNumber divisor)
    {
        dividend.updateFromInspector();
        divisor.updateFromInspector();

        return new BigNumber(dividend.bigInteger % divisor.bigInteger);
    }

    /// <summary>
    /// Since the integer part is a floor and dc lies in [0,1), comparing integer parts first and
    /// fractions only on a tie orders values by their full value, negatives included.
    /// </summary>
    public static bool operator <(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        return left.bigInteger.CompareTo(right.bigInteger) < 0 || (left.bigInteger.CompareTo(right.bigInteger) == 0 && left.dc < right.dc);
    }
    public static bool operator <=(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        return left < right || (left.bigInteger.CompareTo(right.bigInteger) == 0 && left.dc == right.dc);
    }
    public static bool operator >(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        return left.bigInteger.CompareTo(right.bigInteger) > 0 || (left.bigInteger.CompareTo(right.bigInteger) == 0 && left.dc > right.dc);
    }
    public static bool operator >=(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        return left > right || (left.bigInteger.CompareTo(right.bigInteger) == 0 && left.dc == right.dc);
    }
    public static bool operator ==(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        return left.bigInteger.Equals(right.bigInteger) && left.dc == right.dc;
    }

    public static bool operator !=(BigNumber left, BigNumber right)
    {
        right.updateFromInspector();
        left.updateFromInspector();
        return !(left == right);
    }

    /// <summary>
    /// Against a whole number the floor alone decides &lt;: -2.25, floor -3, is below -2. The &gt;
    /// form also checks dc when the floors match, and == needs dc to be zero.
    /// </summary>
    public static bool operator < (BigNumber left, Int64 right)
    {
        left.updateFromInspector();
        return left.bigInteger.CompareTo(right) < 0;
    }
    public static bool operator <= (BigNumber left, Int64 right)
    {
        left.updateFromInspector();
        return left < right || left == right;
    }
    public static bool operator >(BigNumber left, Int64 right)
    {
        left.updateFromInspector();
        return left.bigInteger.CompareTo(right) > 0 || (left.bigInteger.CompareTo(right) == 0 && left.dc > 0);
    }
    public static bool operator >=(BigNumber left, Int64 right)
    {
        left.updateFromInspector();
        return left > right || left == right;
    }
    public static bool operator == (BigNumber left, Int64 right)
    {
        left.updateFromInspector();
        return left.bigInteger.Equals(right) && left.dc == 0;
    }
    public static bool operator !=(BigNumber left, Int64 right)
    {
        left.updateFromInspector();
        return !(left == right);
    }

    /// <summary>
    /// The long-first forms call the BigNumber-first operators with the comparison mirrored.
    /// </summary>
    public static bool operator < (Int64 left, BigNumber right)
    {
        right.updateFromInspector();
        return right > left;
    }
    public static bool operator <= (Int64 left, BigNumber right)
    {
        right.updateFromInspector();
        return right >= left;
    }
    public static bool operator >(Int64 left, BigNumber right)
    {
        right.updateFromInspector();
        return right < left;
    }
    public static bool operator >=(Int64 left, BigNumber right)
    {
        right.updateFromInspector();
        return right <= left;
    }
    public static bool operator ==(Int64 left, BigNumber right)
    {
        right.updateFromInspector();
        return right == left;
    }
    public static bool operator !=(Int64 left, BigNumber right)
    {
        right.updateFromInspector();
        return right != left;
    }


    /// <summary>
    /// Writes the integer and fraction as two invariant texts, under _name + "_property" and that
    /// key + "_dc".
    /// </summary>
    void save()
    {
        if (_name != null && _name.Length > 0)
        {
            string tmpName = _name + "_property";
            PlayerPrefs.SetString(tmpName, bigInteger.ToString());
            PlayerPrefs.SetString(tmpName + "_dc", dc.ToString(CultureInfo.InvariantCulture).Replace("/", "."));
        }

    }

    /// <summary>
    /// The integer key alone decides whether anything is read; when it exists, both parts are
    /// replaced.
    /// </summary>
    void load()
    {
        if (_name != null && _name.Length > 0)
        {
            string tmpName = _name + "_property";
            if (PlayerPrefs.HasKey(tmpName))
            {
                this.bigInteger = BigInteger.Parse(PlayerPrefs.GetString(tmpName));
                this.dc = double.Parse(PlayerPrefs.GetString(tmpName + "_dc"), CultureInfo.InvariantCulture);
            }
        }
    }

    public override string ToString()
    {
        updateFromInspector();
        return ToString2();
    }

    /// <summary>
    /// Rounded, the default, gives the integer text below 1000 and otherwise a leading digit group
    /// with up to three digits after the point plus a lowercase suffix; rounded false gives the
    /// plain integer with up to three fraction digits, the form stored in value. Negative values
    /// always take the first branch.
    /// </summary>
    string ToString2(bool truncate = true, bool rounded = true)
    {
        string numbers;
        // Values under 1000, and every value when rounded is false (the saved text), are shown
        // without a suffix. When rounded is false, up to three fraction digits are appended and
        // trailing zeros are trimmed.
        if (bigInteger < 1000 || !rounded)
        {
          
            numbers = bigInteger.ToString();
            if (!rounded)
            {
                // dc is cut, not rounded, to three digits: 0.2567 becomes 0.256, written "0.256"
                // and reduced to "256".
                numbers += "." + (Math.Truncate(dc * (int)Math.Pow(10.0, MaxNumbers)) / (int)Math.Pow(10.0, MaxNumbers)).ToString(CultureInfo.InvariantCulture).Replace("0.", "").Replace("0/", "");
            }


            if (truncate)
            {
                numbers = numbers.Truncate(4);
            }

            if (!rounded)
            {
                numbers = numbers.TrimEnd('0').TrimEnd('.');
            }

            return numbers;
        }

        var orgin = bigInteger.ToString();
        int strLen = orgin.Length;


        // Groups of three digits: 1234567 has 7 digits, so 3 groups, one leading digit, and suffix
        // vahed[3 - 2], "M".
        int vahedIndex = (int)Mathf.Ceil ((strLen / 3f));

        var numberLen = strLen - (MaxNumbers * (vahedIndex - 1));

        string beforeDP = orgin.Substring(0, numberLen);
        string afterDP = orgin.Remove(0, numberLen);

        // At most three digits follow the point, so 1234567 gives "1.234".
        var numLength = Math.Min(MaxNumbers, afterDP.Length);
        if (numLength < afterDP.Length)
        {
            afterDP = afterDP.Remove(numLength);
        }

        string ret = beforeDP + "." + afterDP;
        ret = (ret.Truncate(4));
        if (truncate)
        {
            // Dropping trailing zeros and a bare point turns "1.500" toward "1.5".
            ret = ret.TrimEnd('0').TrimEnd('.');
        }

        // The integer has four or more digits here, so vahedIndex is at least 2 and the lowest
        // suffix used is K.
        ret += vahed[vahedIndex - 2];
        ret = ret.ToLower();

        return ret;
    }

    /// <summary>
    /// These overloads format the integer part only; the fraction is not written.
    /// </summary>
    public string ToString(IFormatProvider provider)
    {
        updateFromInspector();
        return bigInteger.ToString(provider);
    }

    public string ToString(string format)
    {
        updateFromInspector();
        return bigInteger.ToString(format);
    }
    public string ToString(string format, IFormatProvider provider)
    {
        updateFromInspector();
        return bigInteger.ToString(format, provider);
    }

}
