// Stand-in for NGUI's NGUITools / UIEventListener / UICamera: adding children, click delegates, hovered and pressed objects.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab under parent, at its origin with unit scale and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab, parent != null ? parent.transform : null);
        Transform t = go.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        if (parent != null)
        {
            go.layer = parent.layer;
        }
        return go;
    }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode = true)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    // Widgets under go anchor themselves again against their new parent.
    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIRect r in go.GetComponentsInChildren<UIRect>())
        {
            r.UpdateAnchors();
        }
    }

    // The first T on go or above it, active or not.
    internal static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null)
            {
                return c;
            }
        }
        return null;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

// Input reaches objects as messages (OnPress, OnDragStart, OnDrag, OnDragEnd, OnClick) sent by the host part or a test,
// which also sets hoveredObject to what lies under the finger before OnDragEnd.
public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    private static readonly List<GameObject> Pressed = new List<GameObject>();

    public static bool IsPressed(GameObject go) { return go != null && Pressed.Contains(go); }

    // Kept by the receivers of OnPress (drag-drop items and drag scroll views).
    internal static void SetPressed(GameObject go, bool pressed)
    {
        Pressed.RemoveAll(g => g == null || g == go);
        if (pressed)
        {
            Pressed.Add(go);
        }
    }
}
