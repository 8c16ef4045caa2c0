/*
 * Builds and drives the full puzzle image panel: the frame, one number label and one hidden tip
 * piece per mid point, and the pieces already attached from saved progress. Init must run first to
 * find the child transforms. Create builds everything for one picture, and Reset tears down the
 * numbers, tips and attached pieces before the next Create. Zoom and pan go through UpdateScale
 * and UpdatePosition, which size and clamp a drag-valid border widget and move the image container
 * to the same position, both scaled by _fullImageScale. ShowTips pans the image so a piece's area
 * is in view, then fades that piece's tip in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
/// <summary>
/// UIBigImageContainer内的管理器（内部包含UIPieceItem）
/// </summary>
public class UIImageFullManager : MonoBehaviour
{
    private Transform _gameUIRoot = null;                                                                   //游戏UIRoot的Transform
    private UITexture _frameTexture = null;                                                                 //全图的Frame的Texture

    private Transform _numberParent = null;                                                                 //数字的父级
    private Transform _itemParent = null;                                                                   //item的父级
    private Transform _tipsParent = null;                                                                   //tips的父级
    private Transform _fullImageTransform = null;                                                           //全图的Transform
    /// <summary>
    /// Stays 0 until CreateFullImage or ResetFullImage sets it to 1. UpdateScale clamps it to
    /// 1..FULL_IMAGE_SCALE_MAX, and the pan limits and touch sizes are multiplied by it.
    /// </summary>
    private float _fullImageScale = 0f;                                                                     //全图的Scale（最小1，最大3）
    private UITexture _bgTexture = null;                                                                    //背景图的Texture
    /// <summary>
    /// Maps a mid-point index to its number label. CreateNumbers fills it, and it is looked up to
    /// hide the numbers of attached pieces.
    /// </summary>
    private Dictionary<int, GameObject> _dicNumbers = new Dictionary<int, GameObject>();                    //Index, Labael
    /// <summary>
    /// Maps a mid-point index to its tip piece under TipsParent; Reset destroys these objects.
    /// </summary>
    private Dictionary<int, GameObject> _dicPiecesTips = new Dictionary<int, GameObject>();                 //Index, Labael
    /// <summary>
    /// UpdateScale and UpdatePosition size and place this border. Its size sets the pan limits, and
    /// the image container follows its position.
    /// </summary>
    private UIWidget _DragValidBorder = null;                                                               //拖动的有效区域
    /// <summary>
    /// NumberParent，用以在其下放置锚定数字
    /// </summary>
    public Transform numberParent
    {
        get
        {
            return _numberParent;
        }
    }
    /// <summary>
    /// ItemParent，用以在其下附着锚定碎片
    /// </summary>
    public Transform itemParent
    {
        get
        {
            return _itemParent;
        }
    }
    /// <summary>
    /// TipsParent，用以在其下静态提示碎片
    /// </summary>
    public Transform tipsParent
    {
        get
        {
            return _tipsParent;
        }
    }
    /// <summary>
    /// UIImageContainer的根节点
    /// </summary>
    public Transform fullImageTransform
    {
        get
        {
            return _fullImageTransform;
        }
    }
    public float fullImageScale
    {
        get
        {
            return _fullImageScale;
        }
    }

    /// <summary>
    /// 初始化（UIImageContainer）
    /// </summary>
    public void Init(Transform uiRoot)
    {
        _gameUIRoot = uiRoot;
        // Find returns null for a missing path, so a missing child makes the GetComponent calls
        // here throw.
        _fullImageTransform = _gameUIRoot.Find("UIImagePanel/UIBigImageContainer");
        _bgTexture = _gameUIRoot.Find("UIImagePanel/BgColor").GetComponent<UITexture>();
        _frameTexture = _fullImageTransform.Find("FrameImage").GetComponent<UITexture>();

        _numberParent = _fullImageTransform.Find("NumberParent");
        _itemParent = _fullImageTransform.Find("ItemParent");
        _tipsParent = _fullImageTransform.Find("TipsParent");
        _DragValidBorder = _gameUIRoot.Find("UIImagePanel/DragValidBorder").GetComponent<UIWidget>();
        _frameTexture.color = AppConfig.IMAGE_FRAME_COLOR;
    }

    /// <summary>
    /// 创建
    /// </summary>
    public void Create(string TID)
    {
        //按TID获得对应的点集对象
        DataLowPoly dataLowPoly = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly(TID);

        // Numbers are created before attached pieces because CreateAttachPieces hides numbers
        // through _dicNumbers; in the reverse order those numbers would stay visible. The
        // wide-screen offset comes last because CreateFullImage moves the image back to the
        // origin.
        CreateBgColor(TID);
        CreateFullImage(TID);
        CreateNumbers(dataLowPoly);
        CreateAttachPieces(TID);
        CreateStaticTipsPieces(TID);
        ResetPositionForWideScreen();
    }

    public void ResetPositionForWideScreen()
    {
        if (ComibilityHelper.IsWideScreen())
        {
            bool isShowBanner = LowPolyPlayer.Instance.IsShowBannber();                 //是否显示banner
            // On wide screens only, the image and drag border move to y = 180 with a banner or y =
            // 40 without one, keeping their x.
            float screenY = 180f;
            if (!isShowBanner)
            {
                screenY = 40f;
            }
            else
            {
                screenY = 180f;
            }
            //UIBigImageContainer的规则与位置设定
            Vector2 pos = _fullImageTransform.localPosition;
            _fullImageTransform.localPosition = new Vector2(pos.x, screenY);

            //拖动的有效区域
            pos = _DragValidBorder.transform.localPosition;
            _DragValidBorder.transform.localPosition = new Vector2(pos.x, screenY);
        }
    }

    /// <summary>
    /// 重置（数字、附着配置碎片）
    /// </summary>
    public void Reset()
    {
        // Number labels come from UILabelPoolManager, so they are not destroyed here. Only the
        // index map is cleared, which lets CreateNumbers add the same indexes again without a
        // duplicate-key exception.
        UILabelPoolManager.Instance.Reset();
        _dicNumbers.Clear();

        //销毁静态提示碎片的
        foreach (GameObject tips in _dicPiecesTips.Values)
        {
            // Detaching before Destroy takes the object out of the hierarchy at once, since
            // Destroy only completes at the end of the frame.
            tips.transform.SetParent(null);
            GameObject.Destroy(tips);
        }
        _dicPiecesTips.Clear();

        //销毁附着碎片
        UITexture[] textureArray = _itemParent.GetComponentsInChildren<UITexture>();
        // Every UITexture under ItemParent is removed, including pieces made by
        // DebugCreateStaticPiece.
        for (int i = textureArray.Length - 1; i >= 0; i--)
        {
            textureArray[i].transform.SetParent(null);
            GameObject.Destroy(textureArray[i].gameObject);
        }
        // The border returns to its scale-1 state: the design size, placed at the origin.
        // _fullImageScale is set again by CreateFullImage.
        _DragValidBorder.transform.localPosition = Vector2.zero;
        _DragValidBorder.width = 1024;
        _DragValidBorder.height = 1820;
    }

    /// <summary>
    /// 创建背景图片
    /// </summary>
    private void CreateBgColor(string TID)
    {
        int bgImageId = LowPolyDataManager.Instance.dataPictureGroup.GetImage(TID).bg;
        string resPath= LowPolyUIManager.Instance.GetLargeBgImagePath(bgImageId);
    }

    /// <summary>
    /// 创建全图的内容
    /// </summary>
    private void CreateFullImage(string TID)
    {
        // Each game starts at scale 1 at the origin, which is the state UpdateScale and
        // UpdatePosition work from.
        _fullImageScale = 1f;
        _fullImageTransform.localScale = Vector2.one;
        _fullImageTransform.localPosition = Vector2.zero;

        _frameTexture.mainTexture = AssetsLoader.Instance.GetGameMeshTexture();
        _frameTexture.depth = 1;
        _frameTexture.width = 1024;
        _frameTexture.height = 1024;
    }

    /// <summary>
    /// 设置数字（每次游戏时作为对应碎片的锚定红点）
    /// </summary>
    public void CreateNumbers(DataLowPoly dataLowPoly)
    {
        int depth = _numberParent.GetComponent<UIWidget>().depth;
        GameObject go = (GameObject)Resources.Load("UI/UINumberLabel");
        foreach (DataLowPoly.MidPoint point in dataLowPoly.midPointList)
        {
            //添加锚定红点
            Transform t = UILabelPoolManager.Instance.GetNumberLabel(point.index);
            NGUIUIHelper.AddParentReset(_numberParent, t);
            t.localPosition = point.numberPos;
            t.GetComponent<UILabel>().depth = depth;

            // Add throws on a repeated index, so the map must be empty (see Reset) and the
            // mid-point indexes unique.
            _dicNumbers.Add(point.index, t.gameObject);
            t.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 设置号码是否显示
    /// </summary>
    public void SetNumberVisible(int index, bool isVisible)
    {
        GameObject go;
        // An index with no label is ignored.
        _dicNumbers.TryGetValue(index, out go);
        if (go != null)
        {
            go.SetActive(isVisible);
        }
    }

    /// <summary>
    /// 设置所有号码是否显示
    /// </summary>
    public void SetAllNumberVisible(bool isVisible)
    {
        // Every number is set to isVisible, then the numbers of attached pieces are forced off.
        // For example, SetAllNumberVisible(true) with piece 3 attached leaves number 3 hidden.
        foreach (KeyValuePair<int, GameObject> pair in _dicNumbers)
        {
            pair.Value.SetActive(isVisible);
            foreach (LowPloyLevel.Piece p in LowPloyLevel.Instance.attachPieceList)
            {
                if (pair.Key == p.index)
                {
                    pair.Value.SetActive(false);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 创建附着碎片（恢复保存进度的碎片，并放置在对应的位置上）
    /// </summary>
    public void CreateAttachPieces(string TID)
    {
        GameObject tempGo = (GameObject)Resources.Load("UI/UIStaticPiece");        
        int depth = _itemParent.GetComponent<UIWidget>().depth;
        // Creates one static piece per saved attached piece, placed at its saved x and y in
        // ItemParent's local space with ItemParent's depth.
        foreach (LowPloyLevel.Piece p in LowPloyLevel.Instance.attachPieceList)
        {
            GameObject go = NGUITools.AddChild(_itemParent.gameObject, tempGo);            
            UITexture pieceTexture = go.GetComponent<UITexture>();
            pieceTexture.mainTexture = AssetsLoader.Instance.GetGamePieceTexture(p.index);
            pieceTexture.MakePixelPerfect();
            pieceTexture.depth = depth;
            go.transform.localPosition = new Vector3(p.x, p.y, 0);
            //关闭锚定红点
            SetNumberVisible(p.index, false);
        }
    }

    /// <summary>
    /// 创建静态提示（每次游戏创建后，全部碎片都位于静态提示碎片的区域）
    /// </summary>
    private void CreateStaticTipsPieces(string TID)
    {
        //按TID获得对应的点集对象
        DataLowPoly dataLowPoly = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly(TID);

        GameObject tempGo = (GameObject)Resources.Load("UI/UIStaticPiece");
        // Tips use the NumberParent depth, not TipsParent's.
        int depth = _numberParent.GetComponent<UIWidget>().depth;
        foreach (DataLowPoly.MidPoint point in dataLowPoly.midPointList)
        {
            GameObject go = NGUITools.AddChild(_tipsParent.gameObject, tempGo);            
            UITexture pieceTexture = go.GetComponent<UITexture>();
            pieceTexture.mainTexture = AssetsLoader.Instance.GetGamePieceTexture(point.index);
            pieceTexture.MakePixelPerfect();
            go.transform.localPosition = point.targetPos;
            pieceTexture.depth = depth;
            // Fully transparent at creation; DelayShowTipsUI fades a tip in later.
            pieceTexture.color = LowPolyConfig.NGUI_COLOR_BLACK_ALPHA0;
            // Add throws on a repeated index, so Reset must clear the map before a second Create.
            _dicPiecesTips.Add(point.index, go);            
        }
    }

    /// <summary>
    /// 显示碎片的提示UI
    /// </summary>
    public void ShowTips(UIPieceItem piece)
    {
        int index = piece.dataMidPoint.index;
        // AutoMoveInSinght uses touchSize as a half extent around the piece's position.
        Vector2 halfTouchSize = piece.dataMidPoint.touchSize;
        Vector2 worldPos = piece.GetWorldPos();
        bool isAuto = AutoMoveInSinght(worldPos, halfTouchSize);

        //有位移则等待0.2秒再显示提示图片
        float time = 0;
        // If the image was panned, the tip waits 0.2 s before fading in; otherwise the wait time
        // is 0.
        if (isAuto)
        {
            time = 0.2f;
        }
        StartCoroutine(DelayShowTipsUI(index, time));
    }
    /// <summary>
    /// 等待一会儿再显示UI
    /// </summary>
    private IEnumerator DelayShowTipsUI(int index, float time)
    {
        yield return new WaitForSeconds(time);

        GameObject go;
        // An index with no tip object is ignored.
        _dicPiecesTips.TryGetValue(index, out go);
        if (go != null)
        {
            NGUIUIHelper.Instance.PlayFade(go,0,0.6f,0.2f,4);
        }
    }

    /// <summary>
    /// 自动移动，让聚焦的碎片与其临近的碎片都在视野内
    /// </summary>
    private bool AutoMoveInSinght(Vector2 piecePos, Vector2 touchSize)
    {
        float moveX = 0;
        float moveY = 0;

        // The touch size grows with zoom: at scale 2, a half size of 50 becomes 100.
        touchSize *= _fullImageScale;

        if (piecePos.x < 0)
        {
            // This is the overshoot past the left half-width. For example, x = -450 with a scaled
            // half width of 100 gives 550 - 512 = 38, so the image moves 38 to the right.
            float overLength = Mathf.Abs(piecePos.x - touchSize.x) - LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF;
            if (overLength > 0)
            {
                moveX = overLength;                 //适合负数
            }
        }
        else
        {
            // Mirror case on the right: any overshoot past +512 moves the image left by that
            // amount.
            float overLength = Mathf.Abs(piecePos.x + touchSize.x) - LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF;
            if (overLength > 0)
            {
                moveX = -overLength;                //适合正数
            }
        }

        if (piecePos.y > 0)
        {
            float overLength = Mathf.Abs(piecePos.y + touchSize.y) - LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF;
            if (overLength > 0)
            {
                moveY = -overLength;                 //适合正数
            }
        }
        else
        {
            // Below centre, the limit is the bottom border rather than the half-height. For
            // example, y = -500 with half height 60 and a banner shown gives 560 - 530 = 30, so
            // the image moves up 30.
            float bottomBorder = GetBottomBorder();
            float overLength = Mathf.Abs(piecePos.y - touchSize.y) - bottomBorder;
            if (overLength > 0)
            {
                moveY = overLength;                     //适合负数
            }
        }

        //如果X和Y之间的移动比野超过了遮盖的长度，但是X往外的距离没有超过遮盖长度，则X不移动
        if (touchSize.x > LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF && moveX < LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF)
        {
            // An axis's move is dropped when the scaled half size exceeds half the screen and the
            // move itself is under half the screen; the Y check below works the same way.
            moveX = 0;
        }
        if (touchSize.y > LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF && moveY < LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF)
        {
            moveY = 0;
        }

        if (moveX != 0 || moveY != 0)
        {
            // UpdatePosition clamps the offset, so the actual move can be smaller; the return
            // value only tells whether a move was requested.
            UpdatePosition(new Vector2(moveX, moveY));
            return true;
        }
        return false;
    }
    private float GetBottomBorder()
    {
        // Gives 910 - 240 = 670 without a banner and 910 - 380 = 530 with one.
        float bottomBorder = LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF - LowPolyConfig.GAME_BOTTOM_HEIGHT;
        bool isShowBanner = LowPolyPlayer.Instance.IsShowBannber();                 //是否显示banner
        if (isShowBanner)
        {
            bottomBorder = LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF - LowPolyConfig.GAME_BOTTOM_HEIGHT_BANNER;
        }
        return bottomBorder;
    }

    /// <summary>
    /// 更新整体偏移和缩放
    /// </summary>
    public void UpdateScale(float zoom)
    {
        Vector2 scale = _fullImageTransform.localScale;

        // zoom is an increment on the current scale: scale 1.5 with zoom 0.7 gives 2.2, and 1.5
        // with zoom 2 is clamped to 3.
        _fullImageScale = scale.x + zoom;
        _fullImageScale = Mathf.Clamp(_fullImageScale, 1.0f, LowPolyConfig.FULL_IMAGE_SCALE_MAX);

        //设全图大小为W*H，最大缩放比率为K，容器的大小设定为K*W*(K*H-H)/(K-1)

        float base_Bottom = -720f;
        // base_Bottom is the bottom edge the border is anchored to when zooming: -720 with a
        // banner, -790 without.
        bool isShowBanner = LowPolyPlayer.Instance.IsShowBannber();                 //是否显示banner
        if (!isShowBanner)
        {
            base_Bottom = -790f;
        }

        // With a max scale of 3, K = (3072 - 1820) / 2 = 626 and C = (5460 - 3072) / 2 = 1194. The
        // height is therefore 626·s + 1194, which is 1820 (the design height) at s = 1 and 3072
        // (three times the 1024 image) at s = 3.
        float DragValidBorderHeightK = (LowPolyConfig.FULL_IMAGE_SCALE_MAX * LowPolyConfig.DESIGN_SCREEN_WIDTH - LowPolyConfig.DESIGN_SCREEN_HEIGHT) / (LowPolyConfig.FULL_IMAGE_SCALE_MAX - 1);
        float DragValidBorderHeightC = (LowPolyConfig.FULL_IMAGE_SCALE_MAX * LowPolyConfig.DESIGN_SCREEN_HEIGHT - LowPolyConfig.FULL_IMAGE_SCALE_MAX * LowPolyConfig.DESIGN_SCREEN_WIDTH) / (LowPolyConfig.FULL_IMAGE_SCALE_MAX - 1);

        float DragValidBorderHeight = DragValidBorderHeightK * _fullImageScale + DragValidBorderHeightC;

        // Width is the scaled image width, e.g. 2048 at scale 2; both sizes are truncated to int.
        _DragValidBorder.width = (int)(LowPolyConfig.DESIGN_SCREEN_WIDTH * _fullImageScale);
        _DragValidBorder.height = (int)(DragValidBorderHeight);

        _fullImageTransform.localScale = new Vector2(_fullImageScale, _fullImageScale);        
        Vector3 dragValidBorderPos = _DragValidBorder.transform.localPosition;
        float DragValidBorderPosX = dragValidBorderPos.x;
        float DragValidBorderPosY = dragValidBorderPos.y;

        if (zoom >= 0)
        {
            //正常纵向的拖动有效范围（定位在上方）
            float dis1 = dragValidBorderPos.y - (DragValidBorderHeightK * _fullImageScale + DragValidBorderHeightC) * 0.5f - base_Bottom;
            // If the border's bottom edge sits at or above base_Bottom, the border moves down so
            // that edge rests on it. For example, scale 2 gives height 2446; at y = 600 with a
            // banner, 600 - 1223 + 720 = 97, so y becomes -720 + 1223 = 503.
            if (dis1 >= 0)
            {
                DragValidBorderPosY = base_Bottom + (DragValidBorderHeightK * _fullImageScale + DragValidBorderHeightC) * 0.5f;
            }
        }
        else
        {
            // After zooming out, the border's edge opposite its shift may no longer reach past the
            // screen edge at ±512. In that case x snaps to ±512·(s - 1), which puts that edge
            // exactly on the screen edge.
            if (_DragValidBorder.width <= Mathf.Abs(dragValidBorderPos.x) * 2 + LowPolyConfig.DESIGN_SCREEN_WIDTH)
            {
                float v = 0;
                if (dragValidBorderPos.x >= 0)
                {
                    v = 1;
                }
                else
                {
                    v = -1;
                }
                if (v != 0)
                {
                    DragValidBorderPosX = LowPolyConfig.DESIGN_SCREEN_WIDTH * 0.5f * (_fullImageScale - 1) * v;
                }
            }

            // For a border at or below centre whose top edge no longer reaches the screen top, y
            // is set so the top edge sits at +910. Otherwise the zoom-in bottom rule applies.
            if (dragValidBorderPos.y <= 0 && _DragValidBorder.height <= Mathf.Abs(dragValidBorderPos.y) * 2 + LowPolyConfig.DESIGN_SCREEN_HEIGHT)
            {
                DragValidBorderPosY = LowPolyConfig.DESIGN_SCREEN_HEIGHT * 0.5f - (DragValidBorderHeightK * _fullImageScale + DragValidBorderHeightC) * 0.5f;
            }
            else
            {
                //获得拖动有效范围的正常纵向初始位置
                float dis1 = dragValidBorderPos.y - (DragValidBorderHeightK * _fullImageScale + DragValidBorderHeightC) * 0.5f - base_Bottom;
                if (dis1 >= 0)
                {
                    DragValidBorderPosY = base_Bottom + (DragValidBorderHeightK * _fullImageScale + DragValidBorderHeightC) * 0.5f;
                }
            }
        }

        dragValidBorderPos = new Vector3(DragValidBorderPosX, DragValidBorderPosY, 0);
        _DragValidBorder.transform.localPosition = dragValidBorderPos;
        // The image and the border always share one position after a zoom.
        _fullImageTransform.localPosition = dragValidBorderPos;
    }

    /// <summary>
    /// 更新整体的偏移位置
    /// </summary>
    public void UpdatePosition(Vector3 pos)
    {
        // pos is an offset added to the border's current position; the clamped result is applied
        // to both the border and the image.
        Vector3 currPos = _DragValidBorder.transform.localPosition + pos;

        float updatePosX = currPos.x;
        float updatePosY = currPos.y;

        //水平方向的拖动范围
        float pos_x_moveMax = LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF * (_fullImageScale - 1);
        if (Mathf.Abs(currPos.x) <= pos_x_moveMax)
        {
            updatePosX = currPos.x;
        }
        else
        {
            updatePosX = currPos.x >= 0 ? pos_x_moveMax : -pos_x_moveMax;       //move左右的边界是全屏的宽
        }
        
        //纵向方向的拖动范围
        float pos_y_offset = (_DragValidBorder.height - LowPolyConfig.DESIGN_SCREEN_HEIGHT) * 0.5f;
        if (currPos.y >= 0)
        {
            //往上时移，limit是拖动有效顶部区域
            float limit = LowPolyConfig.GAME_BOTTOM_HEIGHT_BANNER + pos_y_offset;
            // The upward limit is 380 + offset with a banner and 240 + offset without, e.g. 693 at
            // scale 2 with a banner.
            bool isShowBanner = LowPolyPlayer.Instance.IsShowBannber();                 //是否显示banner
            if (!isShowBanner)
            {
                limit = LowPolyConfig.GAME_BOTTOM_HEIGHT + pos_y_offset;
            }
            
            if (currPos.y >= limit)
            {
                updatePosY = limit;
            }
        }
        else
        {
            //往下是拖动有效底部区域
            float limit = pos_y_offset;
            // The downward limit is -offset, so at scale 1 the image cannot go below y = 0.
            if (Mathf.Abs(currPos.y) >= limit)
            {
                updatePosY = -limit;
            }
        }

        currPos = new Vector3(updatePosX, updatePosY, 0);
        _DragValidBorder.transform.localPosition = currPos;        
        _fullImageTransform.localPosition = currPos;
    }

    /// <summary>
    /// 获取UIBigImageContainer的位置
    /// </summary>
    public Vector2 GetPosition()
    {
        // After UpdateScale or UpdatePosition this equals the border position, since both methods
        // set the two together.
        return _fullImageTransform.localPosition;
    }

    /// <summary>
    /// 重置UIImage
    /// </summary>
    public void ResetFullImage()
    {
        // Returns to scale 1 at the origin, then reapplies the wide-screen y offset that this
        // reset clears.
        _fullImageScale = 1f;
        _fullImageTransform.localScale = Vector2.one;
        _fullImageTransform.localPosition = Vector2.zero;
        ResetPositionForWideScreen();
    }
    

    /// <summary>
    /// debug创建静态碎片（静态位置的碎片，用于校验数据的正确性）
    /// </summary>
    public void DebugCreateStaticPiece(string TID)
    {
        //按TID获得对应的点集对象
        DataLowPoly dataLowPoly = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly(TID);

        GameObject tempGo = (GameObject)Resources.Load("UI/UIStaticPiece");
        // Places every piece at its target position under ItemParent without setting depth or
        // tracking it; Reset removes these along with the attached pieces.
        foreach (DataLowPoly.MidPoint point in dataLowPoly.midPointList)
        {
            GameObject go = NGUITools.AddChild(_itemParent.gameObject, tempGo);
            UITexture pieceTexture = go.GetComponent<UITexture>();
            pieceTexture.mainTexture = AssetsLoader.Instance.GetGamePieceTexture(point.index);
            pieceTexture.MakePixelPerfect();
            go.transform.localPosition = point.targetPos;
        }
    }
}
