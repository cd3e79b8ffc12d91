using System;

/// <summary>
/// Keys and sizes for the masked value slots (TssSdtByteSlot, TssSdtFloatSlot, TssSdtDoubleSlot):
/// every byte of a stored value is XOR-ed with a one-byte key, and applying the same key again
/// gives the value back.
/// </summary>
public static class TssSdtDataTypeFactory
{
    private const int ValueArraySize = 4;

    private static readonly Random random = new Random();

    public static int GetValueArraySize()
    {
        return ValueArraySize;
    }

    public static int GetRandomValueIndex()
    {
        lock (random)
        {
            return random.Next(ValueArraySize);
        }
    }

    public static byte GetByteXORKey()
    {
        lock (random)
        {
            return (byte)random.Next(1, 256);
        }
    }

    public static float GetFloatXORValue(float value, byte key)
    {
        int bits = BitConverter.SingleToInt32Bits(value);
        return BitConverter.Int32BitsToSingle(bits ^ (int)RepeatKey(key));
    }

    public static double GetDoubleXORValue(double value, byte key)
    {
        long bits = BitConverter.DoubleToInt64Bits(value);
        return BitConverter.Int64BitsToDouble(bits ^ (long)RepeatKey(key));
    }

    /// <summary>
    /// The key in every byte of a 64-bit word.
    /// </summary>
    private static ulong RepeatKey(byte key)
    {
        return key * 0x0101010101010101UL;
    }
}
