/*
 * Handles dragging one puzzle piece between the scroll list, the free drag area and its slot in
 * the full image. Init caches the piece's UIPieceItem and mid-point data, which every later step
 * reads. On drag start, the pieces scroll view is reset before the base start logic and tip timing
 * run. On release, the piece is attached if it matches, left loose if dropped on the touch layer
 * or image container, or otherwise sent back to the scroll list. Each outcome updates LowPloyLevel
 * and saves one step.
 */
using UnityEngine;

public class UIDragPieceItem : UIDragDropItem
{
    private UIPieceItem _UIPieceItem = null;
    private DataLowPoly.MidPoint _dataMidPoint = null;
    private int _index = 0;
    public int index
    {
        get
        {
            return _index;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Must run before any drag, once the sibling UIPieceItem has its dataMidPoint set; a null
        // mid point throws on the index read below.
        _UIPieceItem = GetComponent<UIPieceItem>();
        _dataMidPoint = _UIPieceItem.dataMidPoint;
        _index = _dataMidPoint.index;
    }

    protected override void OnDragDropStart()
    {
        // The scroll view is reset for this item first; the base drag start runs afterwards,
        // inside OnDragPieceStart.
        LowPolyManager.Instance.lowPolyCanvas.piecesManager.ResetScViewPos(this);
        OnDragPieceStart();
    }

    /// <summary>
    /// 拖动碎片的松开处理
    /// </summary>
    /// <param name="surface"></param>
    protected override void OnDragDropRelease(GameObject surface)
    {
        bool isMatch = _UIPieceItem.IsMatch();
        if (isMatch)
        {
            //如果匹配成功
            _UIPieceItem.SetType(UIPieceItem.TYPE.ATTACH_PIECE);
            // The match branch returns without calling base.OnDragDropRelease. The attach record
            // is added before the loose record is removed, and the save comes last so it holds
            // both changes.
            LowPloyLevel.Instance.AddFinishOnePieceCount();                                         //已完成的碎片数量
            LowPloyLevel.Instance.AddAttachPiece(_dataMidPoint.index, _dataMidPoint.targetPos);     //增加对应碎片的附着数据
            LowPloyLevel.Instance.RemoveSinglePiece(_dataMidPoint.index);                           //移除对应碎片的散落数据
            LowPloyLevel.Instance.SaveOneStepLevel();
            return;
        }
        else if (surface != null)
        {
            //验证是否松手在有效区域
            UIDragTouchLayer dragTouchLayer = surface.GetComponent<UIDragTouchLayer>();
            if (dragTouchLayer != null)
            {
                //在拖动可区域
                base.OnDragDropRelease(surface);
                // A loose piece drags with no restriction, unlike a scroll-list item, which
                // OnReturnSCViewRelease sets back to Vertical.
                restriction = Restriction.None;
                _UIPieceItem.SetType(UIPieceItem.TYPE.SINGLE_PIECE);                                //设置碎片类型
                Vector2 pos = _UIPieceItem.GetLocalPosition();                                      //这里如果获得的是ScViewLocalPosition在SC有缩放时无效
                LowPloyLevel.Instance.AddSinglePiece(_dataMidPoint.index, pos);                     //添加散落碎片断点的数据
                LowPloyLevel.Instance.SaveOneStepLevel();
                return;
            }

            //验证是否松手在UIBigImageContainer
            UIOnePieceSurface UIBigImageContainer = surface.GetComponent<UIOnePieceSurface>();
            if (UIBigImageContainer != null)
            {
                //在UIBigImageContainer
                UIDragTouchLayer touchLayer = LowPolyManager.Instance.lowPolyCanvas.dragManager.UIDragTouchLayer;
                // The drag touch layer is passed as the surface, so a drop on the image container
                // is handled as a drop on the touch layer.
                base.OnDragDropRelease(touchLayer.gameObject);
                restriction = Restriction.None;
                _UIPieceItem.SetType(UIPieceItem.TYPE.SINGLE_PIECE);                                //设置碎片类型
                Vector2 pos = _UIPieceItem.GetLocalPosition();                                      //这里如果获得的是ScViewLocalPosition在SC有缩放时无效
                LowPloyLevel.Instance.AddSinglePiece(_dataMidPoint.index, pos);                     //添加散落碎片断点的数据
                LowPloyLevel.Instance.SaveOneStepLevel();
                return;
            }
        }

        //正常的返回处理（包括碎片匹配失败）-------------------------------------------                 
        OnReturnSCViewRelease(surface);
        // Reached on a failed match when there is no surface or the surface has neither component.
        // For example, a loose piece released outside both areas goes back to the list and its
        // loose record is removed.
        LowPloyLevel.Instance.RemoveSinglePiece(_dataMidPoint.index);                               //移除散落碎片断点的数据
        LowPloyLevel.Instance.SaveOneStepLevel();
    }

    /// <summary>
    /// 开始拖动碎片的处理方式
    /// </summary>
    private void OnDragPieceStart()
    {
        base.OnDragDropStart();
        LowPolyUIManager.Instance.UISettingPlayOut();                       //设置界面自动滚出边缘（可要可不要）

        // Only scroll-list and loose pieces get extra handling; any other type gets just the base
        // start and the settings play-out.
        switch (_UIPieceItem.type)
        {
            case UIPieceItem.TYPE.SCVIEW_IETM:
                // While dragged, a scroll-list item is shown at full pixel size with its number
                // hidden; OnReturnSCViewRelease restores the normal size.
                _UIPieceItem.MakePixelPerfect();
                _UIPieceItem.SetNumberVisible(false);
                LowPolyManager.Instance.lowPolyCanvas.piecesManager.StopSinglePiecesAnimation();        //停止散落碎片的动画
                TipsManager.Instance.ShowTips(_UIPieceItem);                                            //开始提示计时
                break;
            case UIPieceItem.TYPE.SINGLE_PIECE:
                LowPolyManager.Instance.lowPolyCanvas.piecesManager.StopSinglePiecesAnimation();        //停止散落碎片的动画
                TipsManager.Instance.ShowTips(_UIPieceItem);                                            //开始提示计时
                break;
        }
    }

    /// <summary>
    /// 松开手指处理正常的归位处理
    /// </summary>
    /// <param name="surface"></param>
    private void OnReturnSCViewRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        restriction = Restriction.Vertical;
        _UIPieceItem.MakePixelNormal();
        // The scroll view reference is restored so the item scrolls with the pieces list again.
        transform.GetComponent<UIDragScrollView>().scrollView = LowPolyManager.Instance.lowPolyCanvas.piecesManager.scrollView;		//还原ScrollView
        _UIPieceItem.SetType(UIPieceItem.TYPE.SCVIEW_IETM);                                     //设置碎片类型
    }

    /// <summary>
    /// 设置拖拽限位
    /// </summary>
    public void SetRestriction(Restriction type)
    {
        restriction = type;
    }
}
