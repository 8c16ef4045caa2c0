// Stand-in for NGUI's UIDragDropItem: an object lifted, moved and dropped through the OnPress / OnDragStart / OnDrag /
// OnDragEnd messages; the drop surface is UICamera.hoveredObject.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    // Vertical: the drag only starts when the first move goes mostly along that axis (otherwise the touch is left to
    // a scroll view).
    public enum Restriction { None, Vertical }

    public Restriction restriction = Restriction.None;

    protected Transform mTrans;
    private Transform _parent;
    private UIGrid _grid;
    private bool _pending, _dragging;

    public static bool IsDragged(GameObject go)
    {
        foreach (UIDragDropItem item in go.GetComponents<UIDragDropItem>())
        {
            if (item._dragging)
            {
                return true;
            }
        }
        return false;
    }

    protected virtual void Awake()
    {
        mTrans = transform;
    }

    protected virtual void OnPress(bool isPressed)
    {
        UICamera.SetPressed(gameObject, isPressed);
    }

    // A disabled item ignores drags.
    protected virtual void OnDragStart()
    {
        if (!enabled || _dragging)
        {
            return;
        }
        _pending = restriction == Restriction.Vertical;
        if (!_pending)
        {
            StartDragging();
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!enabled)
        {
            return;
        }
        if (_pending)
        {
            _pending = false;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                return;
            }
            StartDragging();
        }
        if (_dragging)
        {
            OnDragDropMove(delta);
        }
    }

    // A drag already under way is always released, even if the item was disabled meanwhile.
    protected virtual void OnDragEnd()
    {
        _pending = false;
        if (_dragging)
        {
            _dragging = false;
            OnDragDropRelease(UICamera.hoveredObject);
        }
    }

    private void StartDragging()
    {
        _dragging = true;
        OnDragDropStart();
    }

    // Lifts the item out of its parent onto the top of its hierarchy (NGUI's drag root), where it moves freely; the
    // grid it left closes up. Its drag scroll view is off while it is held.
    protected virtual void OnDragDropStart()
    {
        _parent = mTrans.parent;
        _grid = NGUITools.FindInParents<UIGrid>(_parent != null ? _parent.gameObject : null);
        SetHeld(true);
        mTrans.SetParent(mTrans.root);
        Vector3 pos = mTrans.localPosition;
        mTrans.localPosition = new Vector3(pos.x, pos.y, 0f);
        NGUITools.MarkParentAsChanged(gameObject);
        if (_grid != null)
        {
            _grid.Reposition();
        }
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition += mTrans.InverseTransformDirection(delta);
    }

    // Drops the item under the surface, keeping its place on screen: into the grid when the surface is a grid or lies
    // in one, else under the surface itself; with no surface it goes back to where it came from. Its drag scroll
    // views lose their scroll view, as in NGUI, and grids involved lay out again.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        foreach (UIDragScrollView d in GetComponentsInChildren<UIDragScrollView>(true))
        {
            d.scrollView = null;
        }
        SetHeld(false);
        Transform target = _parent;
        if (surface != null && !surface.transform.IsChildOf(mTrans))
        {
            UIGrid grid = NGUITools.FindInParents<UIGrid>(surface);
            target = grid != null ? grid.transform : surface.transform;
        }
        mTrans.SetParent(target);
        Vector3 pos = mTrans.localPosition;
        mTrans.localPosition = new Vector3(pos.x, pos.y, 0f);
        NGUITools.MarkParentAsChanged(gameObject);
        UIGrid now = target != null ? target.GetComponent<UIGrid>() : null;
        if (_grid != null && _grid != now)
        {
            _grid.Reposition();
        }
        if (now != null)
        {
            now.Reposition();
        }
    }

    private void SetHeld(bool held)
    {
        UIDragScrollView drag = GetComponent<UIDragScrollView>();
        if (drag != null)
        {
            drag.enabled = !held;
        }
    }
}
