using UnityEngine;

public class StatsDisplay2 : MonoBehaviour
{
    float updateInterval = 0.5f;

    private float accum = 0f; // FPS accumulated over the interval
    private float frames = 0f; // Frames rendered over the interval
    private float timeleft; // Left time for current interval

    private TextMesh textMesh;

    // Use this for initialization
    void Start ()
    {
        timeleft = updateInterval;
        textMesh = GetComponent<TextMesh>();
	}

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instant rate scaled by timeScale. Frames of 0.02 s add 50 each, so
        // slow motion shows lower values.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // Shows the interval's average. Counting objects happens only here, once per interval.
            textMesh.text = "FPS : " + (accum / frames) + "   \nGameObjects : " + FindObjectsOfType<GameObject>().Length;
            timeleft = updateInterval;
            accum = 0f;
            frames = 0f;
        }
    }
}
