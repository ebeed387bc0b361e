/*
 * Holds four 16-bit actuator targets as ints and converts them to the platform's 12-byte frame: AA
 * 02, four big-endian values, then 55 00. Values come either from 0..1 fractions (From01Values,
 * also used by the float[] constructor) or from -1..1 values (FromValues). The arithmetic
 * operators let callers blend, step and compare targets; each operator returns a new instance and
 * leaves its operands unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class Prosimu_P5MP_LogicalValues
{
    public int[] logicalValue;

    public Prosimu_P5MP_LogicalValues()
    {
        // Exactly four slots; the operators, the copy constructor and ToByteArray all index 0..3.
        logicalValue = new int[] { 0, 0, 0, 0 };
    }

    public Prosimu_P5MP_LogicalValues(float[] v)
    {
        // Expects 0..1 fractions, so 0.28 becomes 18350.
        logicalValue = From01Values(v).logicalValue;
    }

    public Prosimu_P5MP_LogicalValues(Prosimu_P5MP_LogicalValues other)
    {
        // Copies the four values into a new array, so changing the copy leaves other unchanged.
        logicalValue = new int[4];

        for (int i = 0; i < 4; i++)
        {
            logicalValue[i] = other.logicalValue[i];
        }
    }

    public static Prosimu_P5MP_LogicalValues operator +(Prosimu_P5MP_LogicalValues a, Prosimu_P5MP_LogicalValues b)
    {
        Prosimu_P5MP_LogicalValues r = new Prosimu_P5MP_LogicalValues();

        for (int i = 0; i < 4; i++)
        {
            r.logicalValue[i] = a.logicalValue[i] + b.logicalValue[i];
        }

        return r;
    }
    public static Prosimu_P5MP_LogicalValues operator -(Prosimu_P5MP_LogicalValues a, Prosimu_P5MP_LogicalValues b)
    {
        Prosimu_P5MP_LogicalValues r = new Prosimu_P5MP_LogicalValues();

        for (int i = 0; i < 4; i++)
        {
            r.logicalValue[i] = a.logicalValue[i] - b.logicalValue[i];
        }

        return r;
    }
    public static Prosimu_P5MP_LogicalValues operator /(Prosimu_P5MP_LogicalValues a, float b)
    {
        Prosimu_P5MP_LogicalValues r = new Prosimu_P5MP_LogicalValues();

        for (int i = 0; i < 4; i++)
        {
            // Each quotient is rounded to the nearest int, and Mathf.RoundToInt rounds halves to
            // even, so 5 / 2 gives 2.
            r.logicalValue[i] = Mathf.RoundToInt(a.logicalValue[i] / b);
        }

        return r;
    }

    public static Prosimu_P5MP_LogicalValues operator *(Prosimu_P5MP_LogicalValues a, float b)
    {
        Prosimu_P5MP_LogicalValues r = new Prosimu_P5MP_LogicalValues();

        for (int i = 0; i < 4; i++)
        {
            r.logicalValue[i] = Mathf.RoundToInt(a.logicalValue[i] * b);
        }

        return r;
    }

    public static Prosimu_P5MP_LogicalValues Distance(Prosimu_P5MP_LogicalValues a, Prosimu_P5MP_LogicalValues b)
    {
        if (a == null)
            Debug.Log("a null");
        if (b == null)
            Debug.Log("b null");
        // Per-actuator absolute difference: (100, 50, ...) and (40, 80, ...) give (60, 30, ...).
        return new Prosimu_P5MP_LogicalValues {
            logicalValue = new int[] {
            Mathf.Abs(a.logicalValue[0]-b.logicalValue[0]),
            Mathf.Abs(a.logicalValue[1]-b.logicalValue[1]),
            Mathf.Abs(a.logicalValue[2]-b.logicalValue[2]),
            Mathf.Abs(a.logicalValue[3]-b.logicalValue[3])} };
    }
    public static Prosimu_P5MP_LogicalValues Distance(Prosimu_P5MP_LogicalValues a)
    {
        return new Prosimu_P5MP_LogicalValues {
            logicalValue = new int[] {
            Mathf.Abs(a.logicalValue[0]),
            Mathf.Abs(a.logicalValue[1]),
            Mathf.Abs(a.logicalValue[2]),
            Mathf.Abs(a.logicalValue[3])} };
    }

    /// <summary>
    /// True as soon as any one of a's four values is below b's. Since &gt; is defined as b &lt; a,
    /// (1, 9, 0, 0) &lt; (2, 0, 0, 0) and (1, 9, 0, 0) &gt; (2, 0, 0, 0) are both true.
    /// </summary>
    public static bool operator <(Prosimu_P5MP_LogicalValues a, Prosimu_P5MP_LogicalValues b)
    {
        for (int i = 0; i < 4; i++)
        {
            if (a.logicalValue[i] < b.logicalValue[i])
            {
                return true;
            }
        }
        return false;
    }

    public static bool operator >(Prosimu_P5MP_LogicalValues a, Prosimu_P5MP_LogicalValues b)
    {
        return b < a;
    }

    public static Prosimu_P5MP_LogicalValues FromValues(float[] values)
    {
        Prosimu_P5MP_LogicalValues p = new Prosimu_P5MP_LogicalValues();
        // Maps -1..1 onto 0..65535 with clamping: -1 gives 0, 0 gives 32768 after rounding, and 1
        // gives 65535. At most four input values fit.
        for (int i = 0; i < values.Length; i++)
        {
            float tmpValue = (1f + values[i]) * 65535 / 2f;
            p.logicalValue[i] = Mathf.RoundToInt(Mathf.Clamp(tmpValue, 0, 65535f));
        }
        return p;
    }
    public static Prosimu_P5MP_LogicalValues From01Values(float[] values)
    {
        Prosimu_P5MP_LogicalValues p = new Prosimu_P5MP_LogicalValues();
        for (int i = 0; i < values.Length; i++)
        {
            // Maps 0..1 onto 0..65535 with clamping, so 0.5 gives 32768 and negative fractions
            // give 0.
            float tmpValue = values[i] * 65535;
            p.logicalValue[i] = Mathf.RoundToInt(Mathf.Clamp(tmpValue, 0, 65535f));
        }
        return p;
    }

    public string[] ToHexArray()
    {
        string[] stringHex = new string[logicalValue.Length];

        for (int i = 0; i < logicalValue.Length; i++)
        {
            // X4 gives four uppercase hex digits for 0..65535, for example 32768 as "8000";
            // ToByteArray splits each into two bytes, high byte first.
            stringHex[i] = Mathf.RoundToInt(logicalValue[i]).ToString("X4");
        }

        return stringHex;
    }

    internal static Prosimu_P5MP_LogicalValues Lerp(Prosimu_P5MP_LogicalValues a, Prosimu_P5MP_LogicalValues b, float t)
    {
        // Both products are rounded before adding, so a = 0, b = 101 and t = 0.5 give 0 + 50 = 50.
        return (a * (1 - t)) + (b * t);
    }

    //AA 02 1 1 2 2 3 3 4 4 55 00
    public string ToHexString()
    {
        string[] hex = ToHexArray();
        // Builds the same frame as text, for example AA 02 8000 8000 8000 8000 55 00 for four mid
        // values.
        return "AA 02 " + string.Join(" ", hex) + " 55 00";
    }
    public byte[] ToByteArray()
    {
        string[] pistonsHex = ToHexArray();
        byte[] bytes = new byte[12];
        bytes[0] = Convert.ToByte("AA", 16); //0xAA
        bytes[1] = Convert.ToByte("02", 16); //0x02
        bytes[2] = Convert.ToByte(pistonsHex[0].Substring(0, 2), 16);
        bytes[3] = Convert.ToByte(pistonsHex[0].Substring(2, 2), 16);
        bytes[4] = Convert.ToByte(pistonsHex[1].Substring(0, 2), 16);
        bytes[5] = Convert.ToByte(pistonsHex[1].Substring(2, 2), 16);
        bytes[6] = Convert.ToByte(pistonsHex[2].Substring(0, 2), 16);
        bytes[7] = Convert.ToByte(pistonsHex[2].Substring(2, 2), 16);
        bytes[8] = Convert.ToByte(pistonsHex[3].Substring(0, 2), 16);
        bytes[9] = Convert.ToByte(pistonsHex[3].Substring(2, 2), 16);
        bytes[10] = Convert.ToByte("55", 16); //0x55
        bytes[11] = Convert.ToByte("00", 16); //0x00
        return bytes;
    }
}
