/*
 * Holds one byte in a small ring buffer, storing it XORed with a key drawn fresh on every
 * SetValue. Each write advances the index, wrapping to 0, and GetValue XORs the current entry with
 * the same key.
 */
using UnityEngine;

public class TssSdtByteSlot 
{
	private byte[] m_value;
	private byte m_xor_key;
	private int m_index;

	public TssSdtByteSlot()
	{
		m_value = new byte[TssSdtDataTypeFactory.GetValueArraySize ()];
		m_index = TssSdtDataTypeFactory.GetRandomValueIndex () % m_value.Length;
	}

	public static TssSdtByteSlot NewSlot(TssSdtByteSlot slot)
	{
		CollectSlot (slot);

		TssSdtByteSlot new_slot = new TssSdtByteSlot ();
		
		return new_slot;
	}

	private static void CollectSlot(TssSdtByteSlot slot)
	{
		
	}
	
	public void SetValue(byte v)
	{
		m_xor_key = TssSdtDataTypeFactory.GetByteXORKey ();

		m_index ++;
		if (m_index == m_value.Length) 
		{
			m_index = 0;
		}

		// For example, a value of 3 with key 5 is stored as 6 and read back as 6 ^ 5 = 3.
		m_value [m_index] = v;
		m_value [m_index] ^= m_xor_key;
	}

	public byte GetValue()
	{
		byte v = m_value [m_index];
		v ^= m_xor_key;

		return v;
	}
}
