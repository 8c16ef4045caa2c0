/*
 * Marks the loading screen; calling Closed destroys the whole panel object.
 */
using UnityEngine;

public class UILoadingPanel : MonoBehaviour
{
    public void Init()
    {
        
    }

    public void Closed()
    {
        Destroy(gameObject);
    }
}
