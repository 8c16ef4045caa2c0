/*
 * Drives one puzzle piece widget in three modes: an entry in the bottom scroll grid, a free piece
 * dragged over the full image, or a piece being attached at its target. Create instantiates the
 * prefab and calls Init, which caches the sibling components and then calls SetType. SetType
 * reparents the object, toggles the collider, drag and scroll components, and sets widget depths
 * for the chosen mode. A piece's target is the data target position scaled by the full image scale
 * and offset by the image position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// UIPieceItem is separated two kind, One is in ScViewItem list, any interactions are blocked
// and other kind is in top of whole image, it supports touch and drag, or auto attach process.

public class UIPieceItem : MonoBehaviour
{
	public const int PIECE_ITEM_SIZE = 200;	

	private UITexture _UITexture;
	private UILabel _UILabel;
	private Transform _UILabelTransform;
	private DataLowPoly.MidPoint _dataMidPoint;
	private TYPE _type = TYPE.SCVIEW_IETM;
	private UIDragPieceItem _UIDragPieceItem;
	private BoxCollider _boxColloder;
	private UIDragScrollView _UIDragScrollView;
	/// <summary>
	/// Collider size taken from the prefab in Init, restored when the piece returns to scroll-view
	/// mode because single-piece mode overwrites the collider size.
	/// </summary>
	private Vector3 _colliderSCViewSize;
	private bool _isUpdate = false;

	public enum TYPE
	{
		SCVIEW_IETM = 0,
		SINGLE_PIECE = 1,
		ATTACH_PIECE = 2,
	}

	public DataLowPoly.MidPoint dataMidPoint {
		get 
		{
			return _dataMidPoint;
		}
	}

	public TYPE type
	{
		get {
			return _type;
		}
	}
		
	//-------------------------------
	// Init UI Gameobject
	//-------------------------------
	public void Init(string TID, DataLowPoly.MidPoint midPoint, TYPE type, Vector2 pos)
	{
		// Init needs the prefab's UITexture, UIDragPieceItem, BoxCollider, UIDragScrollView and a
		// child named Label with a UILabel; if one is missing, Init fails with a null reference.
		_dataMidPoint = midPoint;	
		_UILabelTransform = this.transform.Find("Label");
		_UILabel = _UILabelTransform.GetComponent<UILabel>();
		_UILabel.text = midPoint.index + "";
		// Zero padding, for example item_007, keeps alphabetic grid sorting in index order.
		this.gameObject.name = string.Format("item_{0:D3}", midPoint.index);

		_UITexture = this.gameObject.GetComponent<UITexture>(); 
		_UITexture.mainTexture = AssetsLoader.Instance.GetGamePieceTexture(midPoint.index);
		_UIDragPieceItem = this.gameObject.GetComponent<UIDragPieceItem>();
		_UIDragPieceItem.Init();
		_boxColloder = this.gameObject.GetComponent<BoxCollider>();
		_UIDragScrollView = this.GetComponent<UIDragScrollView>();
		_colliderSCViewSize = _boxColloder.size;

		SetType(type);

		if (type == TYPE.SINGLE_PIECE) 
		{
			this.transform.localPosition = pos;
			_UIDragPieceItem.SetRestriction(UIDragDropItem.Restriction.None);

			MakePixelPerfect ();
		}
		_isUpdate = true;
	}
		
	// Update piece image size depends on full image scale
	public void MakePixelPerfect()
	{
		// The texture is first set to its native pixel size and then the whole transform is
		// scaled, so the piece matches the full image at its current zoom.
		_UITexture.MakePixelPerfect ();
		float scale = GetFullImageScale ();
		this.transform.localScale = new Vector2 (scale, scale);
	}

	// Set piece image size normal
	public void MakePixelNormal()
	{
		_UITexture.width = PIECE_ITEM_SIZE;
		_UITexture.height = PIECE_ITEM_SIZE;
		this.transform.localScale = Vector2.one;
	}

	//-------------------------------
	// Check whether UIPieceItem is attached
	//-------------------------------
	public bool IsMatch()
	{
		bool isMatch = false;
		Vector2 src = this.transform.localPosition;
		Vector2 dst = GetTargetPos ();
		// Squared distances avoid a square root; for example a piece at (110, 50) with a target at
		// (100, 50) gives 100, which matches when the threshold times the scale is at least 100.
		float distance = (src - dst).sqrMagnitude;
		float scale = GetFullImageScale ();
		if (distance <= LowPolyConfig.POLY_MATCH_SQUAREDISTANCE * scale) 
		{
			isMatch = true;
		}
		return isMatch;
	}

	//-------------------------------
	// Set piece type
	//-------------------------------
	public void SetType(TYPE type)
	{
		_type = type;
		switch (type) 
		{
		case TYPE.SCVIEW_IETM:
			ScViewPieceType ();
			break;

		case TYPE.SINGLE_PIECE:
			SinglePieceType ();
			break;

		case TYPE.ATTACH_PIECE:
			AttachPieceType ();
			break;
		default:
			break;
		}
	}

	private void AttachPieceType()
	{
		Transform parent = LowPolyManager.Instance.lowPolyCanvas.imageFullManager.itemParent;
		int depth = parent.GetComponent<UIWidget> ().depth;
		this.transform.SetParent (parent);
		NGUITools.MarkParentAsChanged (this.gameObject);
		// Read after reparenting, so the animation starts from the piece's position in the item
		// parent's space.
		Vector3 pos = this.transform.localPosition;
		// Collider, drag, scroll and this component are all switched off, so an attached piece
		// takes no further input.
		_boxColloder.enabled = false;
		_UIDragScrollView.enabled = false;
		_UIDragPieceItem.enabled = false;
		this.enabled = false;
		SetNumberVisible (false);
		SetItemSurface (false);
		SetDepth (depth);

		// Hide number on full image
		LowPolyManager.Instance.lowPolyCanvas.imageFullManager.SetNumberVisible (_dataMidPoint.index, false);
		// The move goes to the unscaled data target position; a blink follows after the move
		// duration, then a vibration 0.3 seconds later when vibration is on.
		PlayMatchAni (pos, _dataMidPoint.targetPos);
	}

	private void SinglePieceType()
	{
		Transform parent = LowPolyManager.Instance.lowPolyCanvas.imageFullManager.itemParent;
		this.transform.SetParent (parent);
		NGUITools.MarkParentAsChanged (this.gameObject);
		_UIDragScrollView.enabled = false;
		_UIDragPieceItem.enabled = true;
		SetItemSurface (true);
		SetNumberVisible (false);
		// Each single piece takes a fresh depth from the manager so the most recently placed one
		// draws above earlier ones.
		int depth = LowPolyManager.Instance.lowPolyCanvas.piecesManager.UpdateMaxPieceDepth ();
		SetDepth (depth);

		_boxColloder.enabled = true;
		// The touch area is at least 64 on each side before doubling, so a touchSize of (30, 80)
		// yields a collider of (128, 160).
		float width = Mathf.Max(_dataMidPoint.touchSize.x, 64) * 2;
		float height =  Mathf.Max(_dataMidPoint.touchSize.y, 64) * 2;
		_boxColloder.size = new Vector3 (width, height, 0); 

		RepositionSinglePiece ();
	}

	// Restrict SinglePiece draging inside full image
	private void RepositionSinglePiece()
	{
		// Each axis is clamped so the position stays at least touchSize away from the
		// design-screen half extents; with a half width of 360 and touchSize.x of 40, x = -350
		// becomes -320.
		Vector2 pos = this.transform.localPosition;
		float posX = pos.x;
		float posY = pos.y;

		if (pos.x <= 0 && (pos.x - _dataMidPoint.touchSize.x) < -LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF)
		{
			posX = -LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF + _dataMidPoint.touchSize.x;
		}
		if (pos.x >= 0 && (pos.x + _dataMidPoint.touchSize.x) > LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF)
		{
			posX = LowPolyConfig.DESIGN_SCREEN_WIDTH_HALF - _dataMidPoint.touchSize.x;
		}
		if (pos.y <= 0 && (pos.y - _dataMidPoint.touchSize.y) < -LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF)
		{
			posY = -LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF + _dataMidPoint.touchSize.y;
		}
		if (pos.y >= 0 && (pos.y + _dataMidPoint.touchSize.y) > LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF)
		{
			posY = LowPolyConfig.DESIGN_SCREEN_HEIGHT_HALF - _dataMidPoint.touchSize.y;
		}
	
		pos = new Vector2 (posX, posY);
		this.transform.localPosition = pos;
	}

	private void ScViewPieceType()
	{
		MakePixelNormal ();
		SetItemSurface (false);

		// This only turns the number on; when the setting is off the label keeps its current
		// state.
		bool isVisible = LowPolyPlayer.Instance.GetNumberVisible ();
		if (isVisible) {
			SetNumberVisible (true);
		}
			
		SetDepth (1);

		_boxColloder.size = _colliderSCViewSize;
	}

	private void PlayMatchAni(Vector3 from, Vector3 to)
	{
		float delayTime = LowPolyConfig.PIECE_MOVE_DURATION;
		NGUIUIHelper.Instance.PlayMove (this.gameObject, from, to, delayTime);
		StartCoroutine (DelayBlink (delayTime));
	}

	private IEnumerator DelayBlink(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		NGUIUIHelper.Instance.PlayBlink (this.gameObject, 0.1f, 0.2f);

		bool isVibeOn = LowPolyPlayer.Instance.GetVibrationOn ();
		if (isVibeOn) 
		{
			StartCoroutine (Vibrate(0.3f));
		}
	}

	private IEnumerator Vibrate(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		VibrationManager.Instance.Vibrate ();
	}
		
	public void SetNumberVisible(bool isVisible)
	{
		_UILabelTransform.gameObject.SetActive (isVisible);
	}

	public void SetSCViewNumberVisible(bool isVisible)
	{
		// Only scroll-view items respond, so free and attached pieces keep their number hidden.
		if (_type == TYPE.SCVIEW_IETM) 
		{
			SetNumberVisible (isVisible);
		}
	}

	private void SetItemSurface(bool isOn)
	{
		if (isOn) 
		{
			// Adding and removing are both guarded, so repeated calls leave at most one
			// UIOnePieceSurface.
			UIOnePieceSurface surface = this.gameObject.GetComponent<UIOnePieceSurface> ();
			if (surface == null) 
			{
				this.gameObject.AddComponent<UIOnePieceSurface> ();
			}
		} 
		else 
		{
			UIOnePieceSurface surface = this.gameObject.GetComponent<UIOnePieceSurface> ();
			if (surface != null) 
			{
				Destroy (surface);
			}
		}
	}

	//-------------------------------
	// Scale target piece position
	//-------------------------------
	private Vector2 GetTargetPos()
	{
		Vector2 imagePos = LowPolyManager.Instance.lowPolyCanvas.imageFullManager.GetPosition ();
		float scale = GetFullImageScale ();
		// For example a target of (100, -40) at scale 0.5 with the image at (0, 20) gives (50, 0).
		return _dataMidPoint.targetPos * scale + imagePos;
	}

	//-------------------------------
	// Get local position
	//-------------------------------
	public Vector2 GetLocalPosition()
	{
		return this.transform.localPosition;
	}

	//-------------------------------
	// Set touch enabled
	//-------------------------------
	public void SetUITouchEnabled(bool isEnabled)
	{
		// Attached pieces are not covered, so their already disabled components stay off.
		switch (_type) 
		{
		case TYPE.SCVIEW_IETM:
			_UIDragPieceItem.enabled = isEnabled;
			_UIDragScrollView.enabled = isEnabled;
			break;

		case TYPE.SINGLE_PIECE:
			_UIDragPieceItem.enabled = isEnabled;
			break;
		}
	}

	//-------------------------------
	// Set widget depth
	//-------------------------------
	private void SetDepth(int depth)
	{
		_UITexture.depth = depth;
		// The label is one depth above the texture so the number draws on top of the piece.
		_UILabel.depth = depth + 1;
	}

	//-------------------------------
	// Get full image scale
	//-------------------------------
	private float GetFullImageScale()
	{
		return LowPolyManager.Instance.lowPolyCanvas.imageFullManager.fullImageScale;
	}

	//-------------------------------
	// Get world position
	//-------------------------------
	public Vector2 GetWorldPos()
	{
		// Computes the same scaled and offset target position as GetTargetPos.
		Vector2 pos = _dataMidPoint.targetPos;
		float scale = GetFullImageScale();
		pos *= scale;
		Vector2 parentPos = LowPolyManager.Instance.lowPolyCanvas.imageFullManager.GetPosition();
		pos += parentPos;
		return pos;
	}

	//-------------------------------
	// Play Tips animation
	//-------------------------------
	public void PlayTipsAnimation()
	{
		// The animation component is reused across calls; UIPieceTipsAni.Play ignores a call while
		// a fade is already running.
		UIPieceTipsAni ani = this.gameObject.GetComponent<UIPieceTipsAni> ();
		if (ani == null) 
		{
			ani = this.gameObject.AddComponent<UIPieceTipsAni> ();
		}
		ani.Play (0.2f, 4);
	}

	public void StopTipsAnimation()
	{
		UIPieceTipsAni ani = this.gameObject.GetComponent<UIPieceTipsAni> ();
		if (ani != null) 
		{
			ani.Stop ();
		}
	}

	//-------------------------------
	// Create UIPieceItem
	//-------------------------------
	public static UIPieceItem Create(GameObject parent, string TID, DataLowPoly.MidPoint midPoint, UIPieceItem.TYPE type, Vector2 pos)
	{
		GameObject prefab = (GameObject)Resources.Load ("UI/UIPieceItem");
		GameObject go = NGUITools.AddChild (parent, prefab);
		UIPieceItem item = go.GetComponent<UIPieceItem> ();
		item.Init (TID, midPoint, type, pos);
		return item;
	}

}
