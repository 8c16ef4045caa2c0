/*
 * Extends NGUI's UIWrapContent to lay out and recycle items in a grid. In vertical mode RowNum
 * items share each row; horizontally all items stand in one line. SortBasedOnScrollMovement
 * collects the children and lays them out in list order. WrapContent moves any child that scrolled
 * past the extents by the full span of the content to the other side. UpdateItem works out each
 * item's data index from its grid position and passes it to onInitializeItem.
 */
using UnityEngine;

public class MultiRowWrapContent : UIWrapContent
{
    public int RowNum = 2;

    protected override void ResetChildPositions()
    {
        for (int i = 0, imax = mChildren.Count; i < imax; ++i)
        {
            Transform t = mChildren[i];
            // Example with RowNum 2 and itemSize 100: child 5 goes to x 100 and y -200, the second
            // slot of the third row.
            t.localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3((i % RowNum) * itemSize, -(i / RowNum) * itemSize, 0f);
            UpdateItem(t, i);
        }
    }

    protected override void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null)
        {
            // Rows grow downward, so y is negative and Abs turns it into a row count. At (100,
            // -200) with itemSize 100, row 2 and column 1 give realIndex 2*2+1 = 5. The index
            // parameter is the child's slot in mChildren.
            int row = Mathf.Abs(Mathf.RoundToInt(item.localPosition.y / itemSize));
            int colum = Mathf.Abs(Mathf.RoundToInt(item.localPosition.x / itemSize));
            int realIndex = RowNum * row + colum;
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }

    public override void SortBasedOnScrollMovement()
    {
        // Without a scroll view the method returns and the current layout is left as it is.
        if (!CacheScrollView()) return;

        // Cache all children and place them in order
        mChildren.Clear();
        for (int i = 0; i < mTrans.childCount; ++i)
        {
            Transform t = mTrans.GetChild(i);
            // When hideInactive is set, inactive children are left out and get neither a position
            // nor an index.
            if (hideInactive && !t.gameObject.activeInHierarchy) continue;
            mChildren.Add(t);
        }

        // Positions come from list order, which is the transform's child order, not from where the
        // children were before.
        ResetChildPositions();
    }

    public override void WrapContent()
    {
        // Integer division drops a partial row: 7 children with RowNum 2 give 3 rows and extents
        // of 1.5 item sizes. Horizontally the children stand in one line, so all of them count.
        float extents = itemSize * (mHorizontal ? mChildren.Count : mChildren.Count / RowNum) * 0.5f;
        // The panel corners are turned into this transform's local space so they can be compared
        // with the children's localPosition.
        Vector3[] corners = mPanel.worldCorners;

        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = mTrans.InverseTransformPoint(v);
            corners[i] = v;
        }

        // The centre is the midpoint of the bottom-left and top-right corners.
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);
        bool allWithinRange = true;

        // A wrapped child moves by the whole span. With 6 children, RowNum 2 and itemSize 100,
        // extents is 150 and the jump is 300, so a child 160 below the centre moves up three rows.
        float extents2 = extents * 2f;
        if (mHorizontal)
        {
            float min = corners[0].x - itemSize;
            float max = corners[2].x + itemSize;

            for (int i = 0, imax = mChildren.Count; i < imax; ++i)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.x - center.x;

                if (distance < -extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.x += extents2;
                    distance = pos.x - center.x;
                    int realIndex = Mathf.RoundToInt(pos.x / itemSize);

                    // If minIndex equals maxIndex there is no limit. Otherwise a move that would
                    // take realIndex out of range is refused, and the child stays where it is.
                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        t.localPosition = pos;
                        UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (distance > extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.x -= extents2;
                    distance = pos.x - center.x;
                    int realIndex = Mathf.RoundToInt(pos.x / itemSize);

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        t.localPosition = pos;
                        UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (mFirstTime) UpdateItem(t, i);

                // Culling measures distance in panel space and hides children beyond the panel
                // edges widened by one itemSize. A child that is being pressed keeps its state, so
                // a touch on it is not cut off.
                if (cullContent)
                {
                    distance += mPanel.clipOffset.x - mTrans.localPosition.x;
                    if (!UICamera.IsPressed(t.gameObject))
                        NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                }
            }
        }
        else
        {
            float min = corners[0].y - itemSize;
            float max = corners[2].y + itemSize;

            for (int i = 0, imax = mChildren.Count; i < imax; ++i)
            {
                Transform t = mChildren[i];
                float distance = t.localPosition.y - center.y;

                if (distance < -extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.y += extents2;
                    distance = pos.y - center.y;
                    // In this branch realIndex is a row number taken from y, and it is negative
                    // below the origin: y -300 with itemSize 100 gives -3.
                    int realIndex = Mathf.RoundToInt(pos.y / itemSize);

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        t.localPosition = pos;
                        UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (distance > extents)
                {
                    Vector3 pos = t.localPosition;
                    pos.y -= extents2;
                    distance = pos.y - center.y;
                    int realIndex = Mathf.RoundToInt(pos.y / itemSize);

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        t.localPosition = pos;
                        UpdateItem(t, i);
                    }
                    else allWithinRange = false;
                }
                else if (mFirstTime) UpdateItem(t, i);

                if (cullContent)
                {
                    distance += mPanel.clipOffset.y - mTrans.localPosition.y;
                    if (!UICamera.IsPressed(t.gameObject))
                        NGUITools.SetActive(t.gameObject, (distance > min && distance < max), false);
                }
            }
        }
        // If any child could not wrap because of the index limits, the scroll view is held inside
        // the panel so it stops at the end of the content.
        mScroll.restrictWithinPanel = !allWithinRange;
        mScroll.InvalidateBounds();

    }

    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
    }
}
