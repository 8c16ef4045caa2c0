using UnityEngine;

/// <summary>
/// Log lines tagged with their channel.
/// </summary>
public class Trace
{
    public enum CHANNEL
    {
        NORMAL,
    }

    public static void trace(string msg, CHANNEL channel)
    {
        // "preVersion : 0 curVersion : 1" on NORMAL logs "[NORMAL] preVersion : 0 curVersion : 1".
        Debug.Log("[" + channel + "] " + msg);
    }
}
