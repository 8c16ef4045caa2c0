using System;

public class Assert
{
    /// <summary>
    /// Throws only when debugging is on and the condition fails; otherwise it does nothing.
    /// </summary>
    public static void assert(bool condition, string msg = "unknown")
    {
        if (AppConfig.DEBUGGING && !condition)
        {
            throw new Exception(msg);
        }
    }
}
