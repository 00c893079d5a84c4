/*
 * Converts a hue in 0..1 into a fully bright RGB color, at full or a given saturation. The
 * constants scale and clamp hues computed from intervals elsewhere.
 */
using UnityEngine;

public class GetColor {
    public const float multiplier = 1f;
    public const float minClamp = 0f;
    public const float maxClamp = 1f;

    public static Color getColorFromHSV(float hue) {
        return Color.HSVToRGB(hue, 1f, 1f);
    }

    public static Color getColorFromHSV(float hue, float saturation)
    {
        return Color.HSVToRGB(hue, saturation, 1f);
    }
}
