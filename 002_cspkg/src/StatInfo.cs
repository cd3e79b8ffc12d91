/*
 * Shows an on-screen FPS readout plus GameClient's logical and client tick times, refreshed every
 * updateInterval seconds and blanked while stats display is off.
 */
using UnityEngine;
using System.Text;

public class StatInfo : MonoBehaviour
{
    float accumFPS;
    int frames;
    float timeLeft;
    public float updateInterval = 0.5f;
    bool showStat = true;

    StringBuilder sb = new StringBuilder();

    void Start()
    {
        if (!guiText)
        {
            enabled = false;
            return;
        }
        timeLeft = updateInterval;
    }
    void Update()
    {
        if(!showStat || !SystemSettings.Instance.AllowDisplayFPS)
        {
            guiText.text = string.Empty;
            return;
        }
        UpdatFPS();

    }

    void UpdatFPS()
    {
        timeLeft -= Time.deltaTime;
        // Adds the time-scaled instantaneous rate; at deltaTime 0.02 and timeScale 1 this adds 50,
        // and the interval average is accumFPS divided by frames.
        accumFPS += Time.timeScale / Time.deltaTime;
        ++frames;


        if (timeLeft <= 0.0)
        {
            float fps = accumFPS / frames;
            sb.Remove(0, sb.Length);
            sb.AppendFloat2(fps).Append(" FPS, \n Logical ").Append(GameClient.Instance.LogicalTickTime).Append(" \n Client ").AppendFloat2(GameClient.Instance.ClientTickTime);

            guiText.text = sb.ToString();
            // Red below 10 FPS, yellow from 10 to under 30, green at 30 or above.
            guiText.material.color = (fps < 10f) ? Color.red : ((fps < 30f) ? Color.yellow : Color.green);
            timeLeft = updateInterval;
            accumFPS = 0.0f;
            frames = 0;
        }
    }
}
