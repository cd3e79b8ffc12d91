/*
 * Wraps a double kept in a TssSdtDoubleSlot so it can be used like a plain double through implicit
 * conversions. Converting from a double builds a new instance. The ++ and -- operators also return
 * a new instance holding the stepped value rather than changing the old one.
 */
using UnityEngine;
public class TssSdtDouble
{
	private TssSdtDoubleSlot m_slot;

	public TssSdtDouble()
	{}

	public static TssSdtDouble NewTssSdtDouble()
	{
		return new TssSdtDouble () {m_slot = TssSdtDoubleSlot.NewSlot (null)};
	}

	private double GetValue()
	{
		// The parameterless constructor leaves m_slot null, so the first read or write creates the
		// slot.
		if (m_slot == null) 
		{
			m_slot = TssSdtDoubleSlot.NewSlot (null);
		}
		
		return m_slot.GetValue ();
	}
	
	private void SetValue(double v)
	{
		if (m_slot == null) 
		{
			m_slot = TssSdtDoubleSlot.NewSlot (null);
		}
		
		m_slot.SetValue (v);
	}

	public override string ToString ()
	{
		return string.Format ("{0}", GetValue ());
	}

	public static implicit operator double(TssSdtDouble v)
	{
		// A null instance converts to 0.0.
		if (v == null) 
		{
			return 0.0;
		}
		
		return v.GetValue ();
	}

	public static implicit operator TssSdtDouble(double v)
	{
		TssSdtDouble new_var = new TssSdtDouble ();
		new_var.SetValue (v);

		return new_var;
	}

	public static TssSdtDouble operator ++(TssSdtDouble v)
	{
		TssSdtDouble var = new TssSdtDouble ();
		// ++ and -- on a null instance give 0.0, not plus or minus one.
		if (v == null) 
		{
			var.SetValue (0.0);
		}
		
		else 
		{
			double temp = v.GetValue ();
			temp ++;
			var.SetValue (temp);
		}
		
		return var;
	}

	public static TssSdtDouble operator --(TssSdtDouble v)
	{
		TssSdtDouble var = new TssSdtDouble ();
		if (v == null) 
		{
			var.SetValue (0.0);
		}
		
		else 
		{
			double temp = v.GetValue ();
			temp --;
			var.SetValue (temp);
		}
		
		return var;
	}
}
