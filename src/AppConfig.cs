using UnityEngine;

public class AppConfig
{
    /// <summary>
    /// While true, Assert.assert throws on a failed condition; a release build leaves it false.
    /// </summary>
    public static bool DEBUGGING = false;

    public static Color IMAGE_FRAME_COLOR = new Color(1f, 1f, 1f, 1f);                      //全图Frame的颜色
    public static Color IMAGE_PALETTE_COLOR = new Color(0.95f, 0.95f, 0.95f, 1f);           //底部碎片栏的颜色
}
