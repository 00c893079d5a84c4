using UnityEngine;

/// <summary>
/// Turns Space presses into an interval in seconds, clamped to 0..1, and eases currentInterval
/// toward it.
/// </summary>
public class Tapping : MonoBehaviour
{
    public float currentInterval;
    public const float minInterval = 0;
    public const float maxInterval = 1;

    private float timer;
    public float smoothing = 1;
    private float _targetInterval = 1;

    private float[] tapTimes = new float[2];

    private bool firstTap = true;

    private float smoothFactor
    {
        get
        {
            // Zero or negative smoothing gives a factor of 0, which freezes currentInterval.
            return smoothing > 0 ? 1.0f / smoothing : 0;
        }
    }

    private float targetInterval
    {
        get
        {
            return Mathf.Clamp(_targetInterval, minInterval, maxInterval);
        }
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Tapped(Time.time);
            timer = 0;
        }

        currentInterval = Mathf.Lerp(currentInterval, targetInterval, Time.deltaTime * smoothFactor);

        // With no tap for over maxInterval seconds, the target falls back to the slowest interval.
        if (timer > maxInterval)
        {
            _targetInterval = maxInterval;
            tapTimes[0] = maxInterval;
        }
    }

    //We've tapped: update stuff.
    void Tapped(float tapTime)
    {
        // The first tap only records a time, because an interval needs two taps.
        if (firstTap)
        {
            tapTimes[0] = tapTime;
            firstTap = false;
            return;
        }

        tapTimes[1] = tapTimes[0]; //Latest is now second latest.
        tapTimes[0] = tapTime;

        // Seconds between the last two taps, clamped to 0..1 when read. For example, taps at 3.2
        // and 3.7 give 0.5.
        _targetInterval = tapTimes[0] - tapTimes[1];

        // When currentInterval is still zero it jumps straight to the target instead of easing.
        if (currentInterval == 0)
            currentInterval = targetInterval;
    }

    /// <summary>
    /// This is to hammer home the mechanic for the player and
    /// remind them that the notes are being played with keypress
    /// </summary>
    public void Clicked()
    {
        Tapped(Time.time);
        timer = 0;
    }
}
