// Stand-in for NGUI's UIPanel / UIScrollView / UIDragScrollView / UIWrapContent: clipping, scrolling and wrapping lists.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    // NGUI keeps the clip region in a Vector4 (baseClipRegion); here centre and size. A zero size means no clipping
    // (the screen).
    public Vector2 baseClipCenter;
    public Vector2 baseClipSize;
    public OnClippingMoved onClipMove;
    private Vector2 _clipOffset;
    private float _alpha = 1f;

    public override float alpha { get { return _alpha; } set { _alpha = value; } }

    public Vector2 clipOffset
    {
        get { return _clipOffset; }
        set
        {
            _clipOffset = value;
            if (onClipMove != null)
            {
                onClipMove(this);
            }
        }
    }

    // Bottom-left, top-left, top-right, bottom-right of the visible region in world space.
    public Vector3[] worldCorners
    {
        get
        {
            GetClipRect(out Vector2 min, out Vector2 max);
            Transform t = transform;
            return new[]
            {
                t.TransformPoint(min), t.TransformPoint(new Vector3(min.x, max.y)),
                t.TransformPoint(max), t.TransformPoint(new Vector3(max.x, min.y)),
            };
        }
    }

    // The visible region in the panel's local space.
    internal void GetClipRect(out Vector2 min, out Vector2 max)
    {
        Vector2 half = baseClipSize.x > 0f && baseClipSize.y > 0f ? baseClipSize * 0.5f : new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Vector2 center = baseClipCenter + _clipOffset;
        min = center - half;
        max = center + half;
    }

    // The move that brings content spanning min..max (panel space) inside the visible region; content larger than
    // the region only has to cover it.
    internal Vector2 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        GetClipRect(out Vector2 amin, out Vector2 amax);
        return new Vector2(Constrain(min.x, max.x, amin.x, amax.x), Constrain(min.y, max.y, amin.y, amax.y));
    }

    private static float Constrain(float min, float max, float lo, float hi)
    {
        float extra = (max - min) - (hi - lo);
        if (extra > 0f)
        {
            lo -= extra;
            hi += extra;
        }
        return (min < lo ? lo - min : 0f) - (max > hi ? max - hi : 0f);
    }

    // Bounds of the enabled widgets under content (itself included), in the panel's local space.
    internal bool CalculateBounds(Transform content, out Vector2 min, out Vector2 max)
    {
        min = new Vector2(float.MaxValue, float.MaxValue);
        max = new Vector2(float.MinValue, float.MinValue);
        bool any = false;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector2 corner in new[] { new Vector2(-w.width, -w.height) * 0.5f, new Vector2(w.width, w.height) * 0.5f })
            {
                Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
                any = true;
            }
        }
        return any;
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public bool restrictWithinPanel = true;
    public OnDragNotification onDragStarted;
    private bool _pressed, _dragStarted, _springing;
    private Vector3 _springTarget;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    private bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

    private bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    // Bounds are measured afresh each time they are needed, so there is no cache to drop.
    public void InvalidateBounds()
    {
    }

    // Moves the content and shifts the clip region back, so the visible area stays put on screen.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= (Vector2)relative;
    }

    // Puts the top-left of the content at the top-left of the visible region.
    public void ResetPosition()
    {
        _springing = false;
        if (!panel.CalculateBounds(transform, out Vector2 min, out Vector2 max))
        {
            return;
        }
        panel.GetClipRect(out Vector2 amin, out Vector2 amax);
        MoveRelative(new Vector3(canMoveHorizontally ? amin.x - min.x : 0f, canMoveVertically ? amax.y - max.y : 0f));
    }

    // Brings the content back inside the visible region, at once or springing over the next frames.
    public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
    {
        if (!panel.CalculateBounds(transform, out Vector2 min, out Vector2 max))
        {
            return false;
        }
        Vector2 offset = panel.CalculateConstrainOffset(min, max);
        offset = new Vector2(horizontal ? offset.x : 0f, vertical ? offset.y : 0f);
        if (offset.sqrMagnitude <= 0.1f)
        {
            return false;
        }
        if (instant)
        {
            _springing = false;
            MoveRelative(offset);
        }
        else
        {
            _springTarget = transform.localPosition + (Vector3)offset;
            _springing = true;
        }
        return true;
    }

    public void Press(bool pressed)
    {
        if (pressed)
        {
            _pressed = true;
            _dragStarted = false;
            _springing = false;
        }
        else if (_pressed)
        {
            _pressed = false;
            if (restrictWithinPanel)
            {
                RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
            }
        }
    }

    // A drag of delta units along the allowed axes; the first one reports onDragStarted.
    public void Drag(Vector2 delta)
    {
        if (!_dragStarted)
        {
            _dragStarted = true;
            if (onDragStarted != null)
            {
                onDragStarted();
            }
        }
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f));
    }

    private void Update()
    {
        if (!_springing || _pressed)
        {
            return;
        }
        Vector3 pos = transform.localPosition;
        Vector3 next = pos + (_springTarget - pos) * (1f - (float)Math.Exp(-8f * Time.deltaTime));
        if ((_springTarget - next).sqrMagnitude < 0.01f)
        {
            next = _springTarget;
            _springing = false;
        }
        MoveRelative(next - pos);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
    private bool _pressed;

    private void Start()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
    }

    private void OnPress(bool pressed)
    {
        UICamera.SetPressed(gameObject, pressed);
        if (pressed ? enabled && scrollView != null : _pressed && scrollView != null)
        {
            scrollView.Press(pressed);
        }
        _pressed = pressed && enabled;
    }

    private void OnDrag(Vector2 delta)
    {
        if (enabled && scrollView != null)
        {
            scrollView.Drag(delta);
        }
    }

    // Disabled mid-press (a drag-drop item lifting off): the scroll view is released.
    private void OnDisable()
    {
        if (_pressed && scrollView != null)
        {
            scrollView.Press(false);
        }
        _pressed = false;
    }
}

// Keeps a fixed set of children wrapping round as the scroll view moves; the layout is the subclass's.
public abstract class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public bool cullContent = true;
    public int minIndex;
    public int maxIndex;
    public bool hideInactive;
    public OnInitializeItem onInitializeItem;

    protected Transform mTrans;
    protected UIPanel mPanel;
    protected UIScrollView mScroll;
    protected bool mHorizontal;
    protected bool mFirstTime = true;
    protected List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
        if (mScroll != null)
        {
            mPanel.onClipMove = OnMove;
        }
        mFirstTime = false;
    }

    protected virtual void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    // Finds the panel and scroll view above; false when there is none.
    protected bool CacheScrollView()
    {
        mTrans = transform;
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
        if (mScroll == null)
        {
            return false;
        }
        mHorizontal = mScroll.movement == UIScrollView.Movement.Horizontal;
        return true;
    }

    protected abstract void ResetChildPositions();

    protected abstract void UpdateItem(Transform item, int index);

    public abstract void SortBasedOnScrollMovement();

    public abstract void WrapContent();
}
