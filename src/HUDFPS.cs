using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows average frames per second over each interval, coloured red below 10, yellow below 30,
/// green otherwise.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum = 0f; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private Text fpsText;

    void Start()
    {
        timeleft = updateInterval;
        fpsText = GetComponent<Text>();
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds instantaneous FPS scaled by timeScale; at timeScale 0 it shows 0, and a zero
        // deltaTime gives infinity.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update text and reset counters
        if (timeleft <= 0.0)
        {
            // Mean of per-frame rates, e.g. 30 frames totalling 1800 show 60.00 FPS.
            float fps = accum / frames;
            fpsText.text = string.Format("{0:F2} FPS", fps);

            if (fps < 10)
                fpsText.color = Color.red;
            else
                if (fps < 30)
                    fpsText.color = Color.yellow;
                else
                    fpsText.color = Color.green;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
