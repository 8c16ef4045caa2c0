/*
 * Exposes three boolean flags settable in the Unity Inspector.
 */
using UnityEngine;

public class GameDebug : MonoBehaviour {

    public bool DEBUG;
    public bool DELETELOCALDATA;
    public bool TEST_SERVER_DATA;
}
