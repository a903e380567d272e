/*
 * Counts down seconds each time Update is called. Elapsed means below zero, so a fresh timer at
 * zero needs one Update, and checking elapsed also clears Run.
 */
using UnityEngine;

public class Timer
{
    private float timeLeft;
    
    public bool Run { get; set; }

    public bool IsTimeElapsed()
    {
        bool timeIsElapse = timeLeft < 0;
        if (timeIsElapse)
        {
            Run = false;
        }

        return timeIsElapse;
    }
    
    public float Update()
    {
        if (!IsTimeElapsed())
        {
            timeLeft -= Time.deltaTime;
        }

        return timeLeft;
    }

    public void Start(float time)
    {
        timeLeft = time;
        Run = true;
    }
}
