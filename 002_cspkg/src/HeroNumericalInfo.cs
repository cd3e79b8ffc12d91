/*
 * Holds one hero attribute row for display: its name, icon name and two preformatted value
 * strings, all set by the constructor.
 */
using UnityEngine;

public class HeroNumericalInfo
{
	public string attributeName;

	public string iconName;

	public string firstValueString;

	public string secondValueString;

	public HeroNumericalInfo(string inAttrName, string inIcon, string inFirst, string inSecond)
	{
		this.attributeName = inAttrName;
		this.iconName = inIcon;
		this.firstValueString = inFirst;
		this.secondValueString = inSecond;
	}
}
