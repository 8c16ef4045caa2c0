/*
 * A drag handle that moves the low-poly canvas. A press plays out the settings UI, and each drag
 * step shifts the canvas and plays a piece animation. Its own collider is off while a drag is
 * active.
 */
using UnityEngine;

public class UIDragTouchLayer : UIDragDropItem
{
    BoxCollider _boxCollider;

    /// <summary>
    /// Must run before any drag, since the drag start and release handlers use the cached collider.
    /// </summary>
    public void Init()
    {
        _boxCollider = GetComponent<BoxCollider>();
    }

    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        LowPolyUIManager.Instance.UISettingPlayOut();
    }

    protected override void OnDragDropStart()
    {
        _boxCollider.enabled = false;
    }

    protected override void OnDragDropMove(Vector2 delta)
    {
        // Converts the drag delta from world direction into this transform's local space before it
        // is passed to UpdatePosition.
        Vector2 pos = mTrans.InverseTransformDirection(delta);
        LowPolyManager.Instance.lowPolyCanvas.UpdatePosition(pos);

        LowPolyManager.Instance.lowPolyCanvas.piecesManager.PlaySinglePiecesAnimation();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        _boxCollider.enabled = true;
    }
}
