/*
 * Shows an average frame rate in the attached GUIText and refreshes it about every updateInterval
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUIText))]
public class FPS : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;

    public FPS()
    {
        updateInterval = 0.5f;
    }

    public virtual void Start()
    {
        if (!guiText)
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
        }
        else
        {
            timeleft = updateInterval;
        }
    }

    public virtual void Update()
    {
        // Every frame counts down; only every fourth frame is sampled. accum averages the rates of
        // those sampled frames.
        timeleft -= Time.deltaTime;
        if (Time.frameCount % 4 != 0)
            return;
        // Frames per second scaled by timeScale; for example, deltaTime 0.02 at scale 1 adds 50.
        accum += Time.timeScale / Time.deltaTime;
        frames++;
        // When the interval has run out on a sampled frame, it shows the mean and resets; frames
        // is at least 1 here because it was just incremented.
        if (!(timeleft > 0))
        {
            guiText.text = (accum / frames).ToString();
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
