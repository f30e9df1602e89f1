/*
 * Draws one label and value pair for a debug row near the right edge of the screen.
 */
using UnityEngine;

public static class OnGUIStats {

	const int verticalLength = 20;
    public static void Display(string displayLabel, string toDisplay, int verticalPosition)
    {
        // Rows are 20 pixels apart, so row 1 sits at y = 20.
        GUI.Label(new Rect(Screen.width - 200, verticalPosition * verticalLength, 100, verticalLength), displayLabel);
        GUI.Label(new Rect(Screen.width - 100, verticalPosition * verticalLength, 500, verticalLength), toDisplay);
    }
}
