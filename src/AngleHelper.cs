/*
 * Normalizes angles in degrees and converts them to radians.
 */
using UnityEngine;

public class AngleHelper
{
    //计算角度 在0-360之间
    public static float LimitAngleIn0_360(float angle)
    {
        // C# % keeps the dividend's sign, so adding 360 lifts negatives into range: -30 gives -30,
        // then 330, then 330.
        return (angle % 360 + 360) % 360;
    }

    //计算角度 在-180-180之间
    public static float LimitAngleInNPI_PI(float angle)
    {
        // Result lies in (-180, 180], so 180 stays 180 and 181 becomes -179.
        angle = LimitAngleIn0_360(angle);
        if (angle > 180)
        {
            angle -= 360;
        }
        return angle;
    }

    //角度转化为弧度
    public static float AngleToRadian(float angle)
    {
        // 90 becomes 90 / 180 * PI, which is PI / 2.
        return angle / 180 * Mathf.PI;
    }
}
