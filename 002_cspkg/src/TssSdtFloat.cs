/// <summary>
/// Float stored through a masked slot, like TssSdtDouble; implicit conversions let it be used in
/// place of a plain float.
/// </summary>
public class TssSdtFloat
{
	private TssSdtFloatSlot m_slot;

	private float GetValue()
	{
		if (m_slot == null)
		{
			m_slot = TssSdtFloatSlot.NewSlot (null);
		}

		return m_slot.GetValue ();
	}

	private void SetValue(float v)
	{
		if (m_slot == null)
		{
			m_slot = TssSdtFloatSlot.NewSlot (null);
		}

		m_slot.SetValue (v);
	}

	/// <summary>
	/// A null reference reads as 0.
	/// </summary>
	public static implicit operator float(TssSdtFloat v)
	{
		if (v == null)
		{
			return 0.0f;
		}

		return v.GetValue ();
	}

	public static implicit operator TssSdtFloat(float v)
	{
		TssSdtFloat new_var = new TssSdtFloat ();
		new_var.SetValue (v);

		return new_var;
	}
}
