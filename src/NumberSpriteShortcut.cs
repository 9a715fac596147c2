using UnityEngine;

/// <summary>
/// Shows a number under t; its digits are the Text of t, standing for the digit sprites.
/// </summary>
public static class NumberSpriteShortcut
{
    public static void SetNumber(this Transform t, int number)
    {
        t.SetText(number.ToString());
    }
}
