// Stand-in of the NGUI widget kit: UIRoot, the top of a widget hierarchy with its virtual screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.PixelPerfect;

    public int manualHeight = 720;

}
