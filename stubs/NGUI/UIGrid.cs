// Stand-in for NGUI's UIGrid: lays its children out in cells.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool keepWithinPanel;

    // Children in layout order, leaving out items being dragged.
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform)
        {
            if (!UIDragDropItem.IsDragged(t.gameObject))
            {
                list.Add(t);
            }
        }
        switch (sorting)
        {
            case Sorting.Alphabetic: return list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
            case Sorting.Horizontal: return list.OrderBy(t => t.localPosition.x).ToList();
            case Sorting.Vertical: return list.OrderByDescending(t => t.localPosition.y).ToList();
            default: return list;
        }
    }

    // Child i goes to cell i: along x (or down y), wrapping after maxPerLine when that is set.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
            float z = list[i].localPosition.z;
            list[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * a, -cellHeight * b, z) : new Vector3(cellWidth * b, -cellHeight * a, z);
        }
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (keepWithinPanel && panel != null && panel.CalculateBounds(transform, out Vector2 min, out Vector2 max))
        {
            transform.localPosition += (Vector3)panel.CalculateConstrainOffset(min, max);
        }
    }
}
