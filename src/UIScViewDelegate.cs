/*
 * Sets or clears a scroll view's drag-start callback; assignment replaces any previous handler
 * rather than adding one.
 */
using UnityEngine;

public class UIScViewDelegate
{
    public static void AddDragStartedEvent(UIScrollView scView)
    {
        scView.onDragStarted = LowPolyUIManager.Instance.UISettingPlayOut;
    }

    public static void RemoveDragStartedEvent(UIScrollView scView)
    {
        scView.onDragStarted = null;
    }
}
