// Stand-in for NGUI's UIRect / UIWidget / UILabel / UISprite / UITexture: depth, size, colour, alpha, anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnUpdate, OnStart }

    // One edge: relative (0..1) across the target's rectangle, plus absolute units.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint(float relative = 0f) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    // Every edge follows go's rectangle (widget, panel clip, or the screen for other objects).
    public void SetAnchor(GameObject go)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
        UpdateAnchors();
    }

    protected virtual void Start() { UpdateAnchors(); }

    protected virtual void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate)
        {
            UpdateAnchors();
        }
    }

    internal virtual void UpdateAnchors() { }

    // The rectangle of t in its own local space.
    internal static void LocalRect(Transform t, out Vector2 min, out Vector2 max)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        UIPanel p = t.GetComponent<UIPanel>();
        if (w != null)
        {
            max = new Vector2(w.width * 0.5f, w.height * 0.5f);
            min = -max;
        }
        else if (p != null)
        {
            p.GetClipRect(out min, out max);
        }
        else
        {
            // Any other target counts here as a screen-sized rectangle centred on itself, while
            // NGUI uses the view of a camera target and only the position of a plain transform.
            max = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            min = -max;
        }
    }
}

public class UIWidget : UIRect
{
    public int depth;
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    internal override void UpdateAnchors()
    {
        if (leftAnchor.target == null && rightAnchor.target == null && bottomAnchor.target == null && topAnchor.target == null)
        {
            return;
        }
        Vector3 p = transform.localPosition;
        float l = Edge(leftAnchor, true, p.x - width * 0.5f), r = Edge(rightAnchor, true, p.x + width * 0.5f);
        float b = Edge(bottomAnchor, false, p.y - height * 0.5f), t = Edge(topAnchor, false, p.y + height * 0.5f);
        transform.localPosition = new Vector3((l + r) * 0.5f, (b + t) * 0.5f, p.z);
        // Width and height are rounded but not held to a minimum, so crossed anchors give a zero
        // or negative size here, while NGUI's widget keeps each at least its minimum of 2.
        width = Mathf.RoundToInt(r - l);
        height = Mathf.RoundToInt(t - b);
    }

    // The anchored edge in the parent's space (centre pivot).
    private float Edge(AnchorPoint a, bool x, float current)
    {
        if (a.target == null)
        {
            return current;
        }
        LocalRect(a.target, out Vector2 min, out Vector2 max);
        Vector3 lo = a.target.TransformPoint(min), hi = a.target.TransformPoint(max);
        Transform parent = transform.parent;
        if (parent != null)
        {
            lo = parent.InverseTransformPoint(lo);
            hi = parent.InverseTransformPoint(hi);
        }
        return (x ? lo.x + (hi.x - lo.x) * a.relative : lo.y + (hi.y - lo.y) * a.relative) + a.absolute;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
    public Shader shader { get; set; }

    // Size becomes the texture's own size.
    public void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}
