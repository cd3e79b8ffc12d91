using UnityEngine;

/// <summary>
/// Shows the current graphics rendering level as coloured text (green for high, yellow for medium,
/// red for low), refreshed once a second while enabled.
/// </summary>
public class RenderingLevelTips : MonoBehaviour 
{
    public UILabel tipsLabel;
    private SystemSettings.GraphicsRenderingLevel currentRenderingLevel;

    void OnEnable()
    {
        // Runs at once and then every second. OnDisable cancels it, so each enable starts a single
        // repeating call.
        InvokeRepeating("CheckCurrentRenderingLevel",0,1);
    }

    private void CheckCurrentRenderingLevel()
    {
        currentRenderingLevel = SystemSettings.Instance.GetCurrentRenderingLevel();

        switch (currentRenderingLevel)
        {
            case SystemSettings.GraphicsRenderingLevel.High:
                tipsLabel.text = L10NUtil.HighRenderingLevel;
                tipsLabel.color = Color.green;
                break;

            case SystemSettings.GraphicsRenderingLevel.Medium:
                tipsLabel.text = L10NUtil.MediumRenderingLevel;
                tipsLabel.color = new Color(1f, 1f, 0);
                break;

            case SystemSettings.GraphicsRenderingLevel.Low:
                tipsLabel.text = L10NUtil.LowRenderingLevel;
                tipsLabel.color = Color.red;
                break;
            // Any other level leaves the previous text and colour.
            default:
                break;
        }
    }

    void OnDisable()
    {
        CancelInvoke("CheckCurrentRenderingLevel");
    }
}
