/*
 * Keeps a double in a ring buffer of entries. Each SetValue draws a new key, advances the index
 * with wraparound and stores the factory's GetDoubleXORValue of the value and key. GetValue passes
 * the current entry and that same key through the same call and returns the result.
 */
using UnityEngine;

public class TssSdtDoubleSlot
{
	private double[] m_value;
	private byte m_xor_key;
	private int m_index;

	public TssSdtDoubleSlot()
	{
		m_value = new double[TssSdtDataTypeFactory.GetValueArraySize ()];
		m_index = TssSdtDataTypeFactory.GetRandomValueIndex () % m_value.Length;
	}

	public static TssSdtDoubleSlot NewSlot(TssSdtDoubleSlot slot)
	{
		CollectSlot (slot);
		
		TssSdtDoubleSlot new_slot = new TssSdtDoubleSlot ();
		
		return new_slot;
	}

	private static void CollectSlot(TssSdtDoubleSlot slot)
	{
		
	}
	
	public void SetValue(double v)
	{
		m_xor_key = TssSdtDataTypeFactory.GetByteXORKey ();
		m_index ++;
		if (m_index == m_value.Length) 
		{
			m_index = 0;
		}

		m_value [m_index] = TssSdtDataTypeFactory.GetDoubleXORValue (v, m_xor_key);
	}
	
	public double GetValue()
	{
		double v = m_value [m_index];
		v = TssSdtDataTypeFactory.GetDoubleXORValue (v, m_xor_key);

		return v;
	}
}
