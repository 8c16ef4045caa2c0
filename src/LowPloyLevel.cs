/*
 * Keeps the current picture's loose and placed pieces and its finished-piece count. Create loads
 * these from LowPolyPlayer, and the save methods write them back. Update checks every frame, and
 * once the count reaches the picture's amount it marks the picture finished, saves it, and
 * refreshes the canvas 0.4 seconds later. Create arms this check and SaveLevel disarms it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class LowPloyLevel : MonoBehaviour
{
    /// <summary>
    /// The comparison is reversed, so sorting puts higher indices first: indices 2, 7, 5 sort as 7,
    /// 5, 2. A non-null piece always compares greater than null.
    /// </summary>
    public class Piece : System.IComparable<Piece>
    {
        public int index;
        public float x;
        public float y;
        public string str;
        public int CompareTo(Piece other)
        {
            if (other == null)
            {
                return 1;
            }
            return other.index.CompareTo(index);
        }
        public static Piece Create(int i, float posX, float posY)
        {
            Piece p = new Piece();
            p.index = i;
            p.x = posX;
            p.y = posY;
            // str is rebuilt whenever x or y changes, so it always matches "index,x,y", e.g. index
            // 3 at (1.5, -2) gives "3,1.5,-2" whatever the device's decimal separator.
            p.str = i + "," + posX.ToString(CultureInfo.InvariantCulture) + "," + posY.ToString(CultureInfo.InvariantCulture);
            return p;
        }
        /// <summary>
        /// The index stays the same while str is rebuilt in the same invariant format that Create
        /// uses.
        /// </summary>
        public void UpdatePos(Vector2 pos)
        {
            x = pos.x;
            y = pos.y;
            str = index + "," + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture);
        }
    }
    private int _piecesAmount;
    private bool _isUpdateFinish;
    private int _pieceCount;
    private static LowPloyLevel _instance;

    private string _TID = string.Empty;
    public string TID
    {
        get
        {
            return _TID;
        }
    }

    private List<Piece> _singlePieceList = new List<Piece>();
    public List<Piece> singlePieceList
    {
        get
        {
            return _singlePieceList;
        }
    }

    private List<Piece> _attachPieceList = new List<Piece>();
    public List<Piece> attachPieceList
    {
        get
        {
            return _attachPieceList;
        }
    }



    /// <summary>
    /// Clear empties the previous list object before the field is pointed at the loaded list, so
    /// any caller still holding the old list sees it emptied. Setting _isUpdateFinish here lets
    /// Update start checking completion for this picture.
    /// </summary>
    public void Create(string TID)
    {
        _TID = TID;

        _singlePieceList.Clear();
        _singlePieceList = LowPolyPlayer.Instance.GetPieces(UIPieceItem.TYPE.SINGLE_PIECE, _TID);
        _singlePieceList.Sort();

        _attachPieceList.Clear();
        _attachPieceList = LowPolyPlayer.Instance.GetPieces(UIPieceItem.TYPE.ATTACH_PIECE, _TID);
        _attachPieceList.Sort();

        _isUpdateFinish = true;

        _pieceCount = LowPolyPlayer.Instance.GetPictureProgress(_TID);
        _piecesAmount = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly(_TID).amount;
    }

    /// <summary>
    /// The flag is cleared first because _pieceCount stays at or above _piecesAmount after
    /// finishing, so Update would otherwise report completion again on every frame.
    /// </summary>
    public void SaveLevel()
    {
        _isUpdateFinish = false;

        LowPolyPlayer.Instance.SetPictureProgress(_TID, _pieceCount);
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, _TID, _singlePieceList);
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.ATTACH_PIECE, _TID, _attachPieceList);
    }

    /// <summary>
    /// Makes the same writes as SaveLevel but leaves the completion check armed, so it can run
    /// after each move.
    /// </summary>
    public void SaveOneStepLevel()
    {
        LowPolyPlayer.Instance.SetPictureProgress(_TID, _pieceCount);
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, _TID, _singlePieceList);
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.ATTACH_PIECE, _TID, _attachPieceList);
    }

    /// <summary>
    /// Only stored data is emptied; the in-memory lists and _pieceCount keep their values.
    /// </summary>
    public void ResetLevel()
    {
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, _TID, new List<Piece>());
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.ATTACH_PIECE, _TID, new List<Piece>());
    }

    public bool IsHadSinglePieces()
    {
        return _singlePieceList.Count > 0;
    }

    public void ClearSinglePieces()
    {
        _singlePieceList.Clear();
        LowPolyPlayer.Instance.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, _TID, new List<Piece>());
    }

    public void AddFinishOnePieceCount()
    {
        _pieceCount++;
    }

    /// <summary>
    /// Works as an upsert keyed by index. An existing piece with that index is moved in place;
    /// otherwise a new piece is appended.
    /// </summary>
    public void AddSinglePiece(int index, Vector2 pos)
    {
        foreach (Piece p in _singlePieceList)
        {
            if (p.index == index)
            {
                p.UpdatePos(pos);
                return;
            }
        }
        Piece piece = Piece.Create(index, pos.x, pos.y);
        _singlePieceList.Add(piece);
    }

    /// <summary>
    /// Scans from the end and removes only the last piece with that index; an index that is absent
    /// leaves the list unchanged.
    /// </summary>
    public void RemoveSinglePiece(int index)
    {
        for (int i = _singlePieceList.Count - 1; i >= 0; i--)
        {
            Piece p = _singlePieceList[i];
            if (p.index == index)
            {
                _singlePieceList.Remove(p);
                break;
            }
        }
    }

    /// <summary>
    /// Unlike AddSinglePiece there is no duplicate check, so the same index can be appended more
    /// than once.
    /// </summary>
    public void AddAttachPiece(int index, Vector2 pos)
    {
        Piece piece = Piece.Create(index, pos.x, pos.y);
        _attachPieceList.Add(piece);
    }

    /// <summary>
    /// With _piecesAmount at 20, the first frame after the twentieth AddFinishOnePieceCount call
    /// finishes the picture.
    /// </summary>
    private void UpdateFinish()
    {
        if (_isUpdateFinish)
        {
            if(_pieceCount >= _piecesAmount)
            {
                LowPolyPlayer.Instance.SetPictureFinish(_TID, true);
                SaveLevel();
                DailyManager.Instance.FirstOpenDaily();
                DelayRefershUI();
                GASDKManager.Instance.FinishPaintEvent(_TID);
            }
        }
    }

    public void DelayRefershUI()
    {
        StartCoroutine(DelayResetImageCoroutine(0.4f));
    }

    IEnumerator DelayResetImageCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        LowPolyManager.Instance.lowPolyCanvas.UpdateTopPanel();
        LowPolyManager.Instance.lowPolyCanvas.ResetImageNormal();
    }

    void Update()
    {
        UpdateFinish();
    }
    /// <summary>
    /// Creates a GameObject on first access and keeps it across scene loads, so Update keeps
    /// running.
    /// </summary>
    public static LowPloyLevel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("LowPloyLevel").AddComponent<LowPloyLevel>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
}
