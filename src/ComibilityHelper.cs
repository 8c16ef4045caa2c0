/*
 * Classifies screen shape from one scaled ratio, 1.7777778 × width ÷ height, compared against
 * fixed cut-offs.
 */
using UnityEngine;

public class ComibilityHelper {

    public static float GetAspectRadio()
    {
        float aspectRadio = Screen.height * 1f / Screen.width;
        // E.g. 1080 wide, 2400 high: 2.2222 gives 0.8, so IsHeightScreen is true.
        return 1.7777778f / aspectRadio;
    }

    public static bool IsWideScreen()
    {
        if (GetAspectRadio() > 1.3f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool IsHeightScreen()
    {
        if (GetAspectRadio() < 0.895f)
        {
            return true;
        }
        return false;
    }

    public static bool IsIPhoneX()
    {
        return false;
    }
}
