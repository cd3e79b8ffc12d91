/*
 * Plain holder for one help entry: text IDs for localisation, type strings that
 * PlayerHelpItemController parses into enums, and status-specific title and description IDs.
 * Strings start empty and the ints start at -1 until a loader assigns them.
 */
using UnityEngine;

public class PlayerHelpData
{
private string nameTID = string.Empty;
private string subNameTID = string.Empty;
private string descriptionTID = string.Empty;

private int helpType = -1;
private int tipsType = -1;

/// <summary>
/// PlayerHelpItemController.InitializeItem parses these four strings into enums, in this order; the
/// first one that fails to parse stops that item's setup.
/// </summary>
private string actionType = string.Empty;
private string targetGroupType = string.Empty;//Defense, Economy...

private string targetID = string.Empty;
private string uiInterfaceType = string.Empty;//Mission, Research...

/// <summary>
/// The controller shows the upgrade, build or disable pair in place of the name and description,
/// depending on the status it computes.
/// </summary>
private string upgradeTitleTID = string.Empty;
private string upgradeDescriptionTID = string.Empty;
private string buildTitleTID = string.Empty;
private string buildDescriptionTID = string.Empty;
private string disableTitleTID = string.Empty;
private string disableDescriptionTID = string.Empty;

public PlayerHelpData(int index)
{
}

public string NameTID
{
	get
	{
		return nameTID;
	}
	set
	{
		nameTID = value;
	}
}

public string SubNameTID
{
	get
	{
		return subNameTID;
		}
	set
	{
		subNameTID = value;
	}
}

public string DescriptionTID
{
	get
	{
		return descriptionTID;
		}
	set
	{
		descriptionTID = value;
	}
}

public int HelpType
{
	get
	{
		return helpType;
		}
	set
	{
		helpType = value;
	}
}

public int TipsType
{
	get
	{
		return tipsType;
		}
	set
	{
		tipsType = value;
	}
}

public string ActionType
{
	get
	{
		return actionType;
		}
	set
	{
		actionType = value;
	}
}

public string TargetGroupType
{
	get
	{
		return targetGroupType;
		}
	set
	{
		targetGroupType = value;
	}
}

public string TargetID
{
	get
	{
		return targetID;
		}
	set
	{
		targetID = value;
	}
}

public string UIInterfaceType
{
	get
	{
		return uiInterfaceType;
		}
	set
	{
		uiInterfaceType = value;
	}
}

public string UpgradeTitleTID
{
	get
	{
		return upgradeTitleTID;
		}
	set
	{
		upgradeTitleTID = value;
	}
}

public string UpgradeDescriptionTID
{
	get
	{
		return upgradeDescriptionTID;
		}
	set
	{
		upgradeDescriptionTID = value;
	}
}

public string BuildTitleTID
{
	get
	{
		return buildTitleTID;
		}
	set
	{
		buildTitleTID = value;
	}
}

public string BuildDescriptionTID
{
	get
	{
		return buildDescriptionTID;
		}
	set
	{
		buildDescriptionTID = value;
	}
}

public string DisableTitleTID
{
	get
	{
		return disableTitleTID;
		}
	set
	{
		disableTitleTID = value;
	}
}

public string DisableDescriptionTID
{
	get
	{
		return disableDescriptionTID;
		}
	set
	{
		disableDescriptionTID = value;
	}
}
}
