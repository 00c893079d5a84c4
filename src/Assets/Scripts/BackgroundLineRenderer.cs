/*
 * Colors a background LineRenderer from two hues that are rebuilt every frame. The top color comes
 * from the queue wave's oldest on-screen interval (queue.playerGoal). The bottom color comes from
 * the player's smoothed tap interval (inputController.currentInterval). Saturation is changed from
 * outside through scoreChange, and alpha stays at 1.
 */
using UnityEngine;

public class BackgroundLineRenderer : MonoBehaviour
{
    public float saturation = 1;

    public LineRenderer lineRendererBackground = null;
    public QueueWave queue = null;
    public Tapping inputController = null;
    private Gradient g;
    private Color top;
    private Color bottom;
    private float alpha = 1f;

    void Start()
    {
        // Until the first Update runs, the line shows a placeholder gradient in which every key is
        // hue 0 at full saturation.
        g = new Gradient ();

        g.SetKeys (
            new GradientColorKey[]{
                new GradientColorKey(
                    GetColor.getColorFromHSV (0), 0),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 1),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 0),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 1),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 0),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 1),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 0),
                new GradientColorKey (
                    GetColor.getColorFromHSV (0), 1)},
            new GradientAlphaKey[]{
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 1),
                new GradientAlphaKey (alpha, 1),
                new GradientAlphaKey (alpha, 1),
                new GradientAlphaKey (alpha, 1)});

        lineRendererBackground.colorGradient = g;
    }

    void Update()
    {
        // A new gradient is built and assigned to colorGradient each frame, so the renderer picks
        // up the colors computed from this frame's intervals.
        g = new Gradient ();
        // Hue is 1 minus the interval, clamped to 0..1. For example, an interval of 0.25 gives hue
        // 0.75, and an interval above 1 clamps to hue 0.
        bottom = GetColor.getColorFromHSV (Mathf.Clamp((1f - inputController.currentInterval) * GetColor.multiplier, GetColor.minClamp, GetColor.maxClamp), saturation);
        top = GetColor.getColorFromHSV (Mathf.Clamp((1f - queue.playerGoal) * GetColor.multiplier, GetColor.minClamp, GetColor.maxClamp), saturation);

        // The first four color keys carry the top color and the last four carry the bottom color.
        // Every alpha key uses the same alpha of 1, so the line stays opaque.
        g.SetKeys (
            new GradientColorKey[]{
                new GradientColorKey(
                    top, 0),
                new GradientColorKey (
                    top, 1),
                new GradientColorKey (
                    top, 0),
                new GradientColorKey (
                    top, 1),
                new GradientColorKey (
                    bottom, 0),
                new GradientColorKey (
                    bottom, 1),
                new GradientColorKey (
                    bottom, 0),
                new GradientColorKey (
                    bottom, 1)},
            new GradientAlphaKey[]{
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 0),
                new GradientAlphaKey (alpha, 1),
                new GradientAlphaKey (alpha, 1),
                new GradientAlphaKey (alpha, 1),
                new GradientAlphaKey (alpha, 1)});

        lineRendererBackground.colorGradient = g;
    }

    /// <summary>
    /// The float parameter matches ScoreEvent, so this method can be hooked to it. The value, which
    /// is the score divided by 100, becomes the HSV saturation on the next Update.
    /// </summary>
    public void scoreChange(float saturation) {
        this.saturation = saturation;
    }
}
