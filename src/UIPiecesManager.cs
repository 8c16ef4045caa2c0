/*
 * Builds and manages the puzzle pieces for one level. Init caches the bottom panel's transforms
 * and must run before Create, which resets depth and hint timing, creates a UIPieceItem for each
 * data mid point that is not yet attached, and lifts the bottom container above the banner.
 * Created items are kept in one list that later calls walk to toggle touch, number visibility,
 * hiding and hint animations, while single pieces draw their depths from a counter here.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPiecesManager : MonoBehaviour
{
	private Transform _gameUIRoot;
	private UIGrid _bottomUIGrid;
	private UIScrollView _scrollView;
	/// <summary>
	/// Depth counter for free pieces; Create resets it to 10 and each UpdateMaxPieceDepth call
	/// raises it by one, so the first free piece gets 11.
	/// </summary>
	public int _maxPieceDepth;
	private UITexture _bgTexture;
	private UITexture _bg;
	private Transform _BottomContainer;
	private List<UIPieceItem> _UIPieceItemList = new List<UIPieceItem>();
	private float _BottomContainerOriginY = 0;
	/// <summary>
	/// -1 means no hint has played since the last Create.
	/// </summary>
	private long _lastSingleTipsTime = -1;
	private float _gridOriginY = 0;

	public UIGrid bottomUIGrid {
		get {
			return _bottomUIGrid;
		}
	}

	public UIScrollView scrollView 
	{
		get 
		{
			return _scrollView;
		}
	}

	public int maxPieceDepth
	{
		get {
			return _maxPieceDepth;
		}
	}


	//-------------------------------
	// Init UI Gameobject
	//-------------------------------
	public void Init(Transform uiRoot)
	{
		_gameUIRoot = uiRoot;
		_BottomContainer = _gameUIRoot.Find ("UIPiecesPanel/BottomContainer");
		_scrollView = _BottomContainer.Find ("ScrollView").GetComponent<UIScrollView> ();
		_bottomUIGrid = _scrollView.transform.Find ("Grid").GetComponent<UIGrid> ();
		_bgTexture = _BottomContainer.Find ("BgColor").GetComponent<UITexture> ();
		_bg = _BottomContainer.Find ("bg").GetComponent<UITexture> ();
		_BottomContainerOriginY = _BottomContainer.localPosition.y;

		// Add Delegate
		UIScViewDelegate.AddDragStartedEvent(_scrollView);

		_bg.color = AppConfig.IMAGE_PALETTE_COLOR;
		_gridOriginY = _bottomUIGrid.transform.localPosition.y;
	}


	//-------------------------------
	// Create UIPieceItems
	//-------------------------------
	public void Create(string TID)
	{
		_maxPieceDepth = 10;
		_lastSingleTipsTime = -1;

		CreatePieces (TID);

		// Set Bottom Container position depending banner
		Vector2 pos = _BottomContainer.localPosition;

		int offset = 0;
		bool isX = ComibilityHelper.IsIPhoneX ();
		if (isX) 
		{
			offset = 85;
		}

		// For example an origin y of -500 with a banner length of 100 when
		// ComibilityHelper.IsIPhoneX is true gives -315; without a banner it is -415.
		_BottomContainer.localPosition = new Vector2 (pos.x, _BottomContainerOriginY + LowPolyConfig.BANNER_PIXEL_LENGTH + offset);

		bool isShowBanner = LowPolyPlayer.Instance.IsShowBannber ();
		if (!isShowBanner) 
		{
			_BottomContainer.localPosition = new Vector2 (pos.x, _BottomContainerOriginY + offset);
		}
	}
		
	public void Reset()
	{
		// Only items under the grid are destroyed; pieces placed on the full image are dropped
		// from the list but not destroyed here.
		_UIPieceItemList.Clear ();
		UIPieceItem[] pieces = _bottomUIGrid.GetComponentsInChildren<UIPieceItem> ();
		for (int i = pieces.Length - 1; i >= 0; i--) 
		{
			// Detaching before Destroy takes the child out of the grid at once, since Destroy only
			// takes effect at the end of the frame.
			pieces [i].transform.SetParent (null);
			Destroy (pieces [i].gameObject);
		}
	}
		
	//-------------------------------
	// Private function
	//-------------------------------
	private void CreateBgColor(string TID)
	{
		DataLowPoly dataPoly = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly (TID);
		_bgTexture.color = dataPoly.PaletteColor;
	}

	// Pieces are separated 
	// 1. One is located at fullImage based on data value named UISinglePieces.
	// 2. The others are located at scroll view.
	private void CreatePieces(string TID)
	{
		GameObject parent = LowPolyManager.Instance.lowPolyCanvas.imageFullManager.itemParent.gameObject;
		DataLowPoly dataPoly = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly (TID);

		// Convert data value to Vector2
		LowPloyLevel.Piece piece = new LowPloyLevel.Piece ();
		foreach (DataLowPoly.MidPoint midPoint in dataPoly.midPointList) 
		{
			bool isSingle = false;
			// The matching saved piece is copied into piece and read only when isSingle is set in
			// this same iteration.
			foreach (LowPloyLevel.Piece singlePiece in LowPloyLevel.Instance.singlePieceList) 
			{
				if (singlePiece.index == midPoint.index) 
				{
					piece = singlePiece;
					isSingle = true;
					break;
				}
			}

			bool isAttach = false;
			foreach(LowPloyLevel.Piece attachPiece in LowPloyLevel.Instance.attachPieceList) 
			{
				if (attachPiece.index == midPoint.index) 
				{
					isAttach = true;
					break;
				}
			}

			// Pieces already in the level's attached list get no item.
			if (!isAttach) 
			{
				if (isSingle) 
				{
					Vector2 position = new Vector2 (piece.x, piece.y);
					UIPieceItem item = UIPieceItem.Create (parent, TID, midPoint, UIPieceItem.TYPE.SINGLE_PIECE, position);
					_UIPieceItemList.Add (item);
				} 
				else 
				{
					UIPieceItem item = UIPieceItem.Create (_bottomUIGrid.gameObject, TID, midPoint, UIPieceItem.TYPE.SCVIEW_IETM, Vector2.zero);
					_UIPieceItemList.Add (item);
				}
			}
		}

		// Alphabetic sorting on the zero-padded names lays the grid out by index; switching to
		// Horizontal afterwards makes later repositions keep the current left-to-right order.
		_bottomUIGrid.sorting = UIGrid.Sorting.Alphabetic;
		_bottomUIGrid.Reposition ();
		_bottomUIGrid.sorting = UIGrid.Sorting.Horizontal;
		_scrollView.ResetPosition ();
	}

	public int UpdateMaxPieceDepth()
	{
		_maxPieceDepth = _maxPieceDepth + 1;
		return _maxPieceDepth;
	}

	//-------------------------------
	// Set piecesManager enabled
	//-------------------------------
	public void SetUITouchEnabled(bool isEnabled)
	{
		int len = _UIPieceItemList.Count;
		for (int i = 0; i < len; i++) 
		{
			_UIPieceItemList [i].SetUITouchEnabled(isEnabled);
		}
	}

	//-------------------------------
	// Set number visible scviewList
	//-------------------------------
	public void SetNumberVisible(bool isVisible)
	{
		foreach (UIPieceItem item in _UIPieceItemList) {
			item.SetSCViewNumberVisible (isVisible);
		}
	}

	//-------------------------------
	// Hide Single pieces
	//-------------------------------
	public void HideSinglePiece()
	{
		// Every item that is not attached is hidden, scroll-view items included.
		foreach (UIPieceItem item in _UIPieceItemList) {
			if (item.type != UIPieceItem.TYPE.ATTACH_PIECE) 
			{
				item.gameObject.SetActive (false);
			}
		}
	}

	//-------------------------------
	// Play piece animation
	//-------------------------------
	public void PlaySinglePiecesAnimation()
	{
		// Hints are throttled: the first call after Create always plays, and later calls play only
		// once at least SINGLEPIECE_TIPS_INTERIVAL has passed in TimeHelper's timestamp units
		// since the last played hint.
		if (_lastSingleTipsTime < 0)
		{
			_lastSingleTipsTime = TimeHelper.GetCurrentRealTimestamp ();
		}
		else
		{
			long currentTimestamp = TimeHelper.GetCurrentRealTimestamp ();
			if (currentTimestamp - _lastSingleTipsTime >= LowPolyConfig.SINGLEPIECE_TIPS_INTERIVAL)
			{
				_lastSingleTipsTime = currentTimestamp;
			}
			else
			{
				return;
			}
		}

		foreach (UIPieceItem item in _UIPieceItemList) 
		{
			if (item.type == UIPieceItem.TYPE.SINGLE_PIECE) 
			{
				item.PlayTipsAnimation ();
			}
		}
	}

	//-------------------------------
	// Stop piece animation
	//-------------------------------
	public void StopSinglePiecesAnimation()
	{
		foreach (UIPieceItem item in _UIPieceItemList) 
		{
			if (item.type == UIPieceItem.TYPE.SINGLE_PIECE) {
				item.StopTipsAnimation ();
			}
		}
	}

	//-------------------------------
	// Grid reposition
	//-------------------------------
	// Bottom UIGrid
	public void ResetGridPos()
	{
		// keepWithinPanel is on only for this Reposition, then the grid's y is put back to its
		// value from Init while x is kept.
		bottomUIGrid.keepWithinPanel = true;
		bottomUIGrid.Reposition ();
		bottomUIGrid.keepWithinPanel = false;
		float posX = bottomUIGrid.transform.localPosition.x;
		bottomUIGrid.transform.localPosition = new Vector2 (posX, _gridOriginY);
	}

	// ScView reposition
	public void ResetScViewPos(UIDragPieceItem dragPieceItem)
	{
		// The scroll view is restricted horizontally, with animation, only when the dragged item's
		// x is not less than any other grid child's, making it the rightmost.
		float x = dragPieceItem.transform.localPosition.x;                                                  

		int index = dragPieceItem.index;

		bool isMax = true;
		List<Transform> childList = _bottomUIGrid.GetChildList();                                           
		int len = childList.Count;                                                                         
		for (int i = 0; i < len; i++) {
			// Every grid child needs a UIDragPieceItem; the dragged item is skipped by its index.
			int i_itemIndex = childList[i].GetComponent<UIDragPieceItem>().index;
			float i_posX = childList[i].localPosition.x;
			if (i_itemIndex == index) {
				continue;                                                                                
			}

			if (x < i_posX) {
				isMax = false;
				break;
			}
		}

		if (isMax) {
			_scrollView.RestrictWithinBounds (false, true, false);
		}
	}
}
