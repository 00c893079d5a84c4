/*
 * Holds static hue bounds for named colors. Only the red range has values (0 to 0.025), and the
 * other fields keep the float default of zero.
 */
using UnityEngine;

public class ColorValues {
    public static float minRed = 0f;
    public static float maxRed = 0.025f;
    public static float minOrange;
    public static float maxOrange;
    public static float minYellow;
    public static float maxYellow;
    public static float minGreen;
    public static float maxGreen;
    public static float minBlue;
    public static float maxBlue;
    public static float minViolet;
    public static float maxViolet;
}
