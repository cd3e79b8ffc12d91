/*
 * Keeps a float in a ring buffer of entries. Each SetValue draws a new byte key, moves the index
 * forward, wrapping at the array end, and stores GetFloatXORValue of the value and key. GetValue
 * runs the current entry through the same call with that key.
 */
using UnityEngine;

public class TssSdtFloatSlot
{
	private float[] m_value;
	private byte m_xor_key;
	private int m_index;

	public TssSdtFloatSlot()
	{
		m_value = new float[TssSdtDataTypeFactory.GetValueArraySize ()];
		m_index = TssSdtDataTypeFactory.GetRandomValueIndex () % m_value.Length;
	}

	public static TssSdtFloatSlot NewSlot(TssSdtFloatSlot slot)
	{
		CollectSlot (slot);
		
		TssSdtFloatSlot new_slot = new TssSdtFloatSlot ();

		return new_slot;
	}
	
	private static void CollectSlot(TssSdtFloatSlot slot)
	{
		
	}

	public void SetValue(float v)
	{
		m_xor_key = TssSdtDataTypeFactory.GetByteXORKey ();
		m_index ++;
		if (m_index == m_value.Length) 
		{
			m_index = 0;
		}

		m_value [m_index] = TssSdtDataTypeFactory.GetFloatXORValue (v, m_xor_key);
	}
	
	public float GetValue()
	{
		float v = m_value [m_index];
		v = TssSdtDataTypeFactory.GetFloatXORValue (v, m_xor_key);

		return v;
	}
}
