using UnityEngine;
using Xunit;

/// <summary>
/// The core services the battle rests on: the conversion between logical positions and the
/// engine's, through which touches become commands and units are shown.
/// </summary>
public class CoreTests
{
    [Fact]
    public void ACellCentreShownInTheEngineIsPickedBackAsTheSameCell()
    {
        HundredfoldIntPosition centre = LogicalCore.ConvertBaseGridToHundredfoldIntegerCoordinates(12, 34);

        Vector3 shown = WICore.HundredfoldIntCoordToUnityCoord(centre);

        // Picked back exactly, on the same doubled cell, and on the area-map cell the soldiers
        // read for it (S / 100 as engine X, R / 100 as engine Z).
        Assert.Equal(centre, WICore.UnityCoordToHundredfoldIntCoord(shown));
        Assert.Equal(LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(centre), WICore.UnityCoordToDoubledGrid(shown));
        Assert.Equal(centre.S / LogicalCore.BaseGridScale, (int)shown.x);
        Assert.Equal(centre.R / LogicalCore.BaseGridScale, (int)shown.z);
    }
}
