// Stand-in for NGUI's UIGrid: lays its children out in cells.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Horizontal }

    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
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
            default: return list;
        }
    }

    // Child i goes to cell i, along x.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            // The layout is always one row along x at y zero, while NGUI's grid can also arrange
            // vertically and wrap lines by maxPerLine with a cellHeight.
            list[i].localPosition = new Vector3(cellWidth * i, 0f, list[i].localPosition.z);
        }
        UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (keepWithinPanel && panel != null && panel.CalculateBounds(transform, out Vector2 min, out Vector2 max))
        {
            transform.localPosition += (Vector3)panel.CalculateConstrainOffset(min, max);
        }
    }
}
