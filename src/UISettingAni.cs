/*
 * Slides a target transform horizontally between two x positions with DOTween. Init records the
 * current x as the shown position and shifts the target MOVE_DISTANCE to the right, to the hidden
 * one. Play toggles between the two positions and ignores calls while its tween runs. PlayOut
 * moves the target back out only when it is shown.
 */
using UnityEngine;
using DG.Tweening;

public class UISettingAni : MonoBehaviour
{
    private const float ANIMATION_DURATION = 0.3f;
    private const float MOVE_DISTANCE = 200f;

    private bool _isCanTouch;
    private bool _isInOut;
    private Transform _target;
    private float _startX;
    private float _endX;

    public void Init(Transform t)
    {
        _target = t;
        _isCanTouch = true;
        _isInOut = false;

        Vector3 tmpPos = _target.localPosition;

        t.localPosition = new Vector3(tmpPos.x + MOVE_DISTANCE, tmpPos.y, tmpPos.z);
        _startX = tmpPos.x;
        _endX = tmpPos.x + MOVE_DISTANCE;
    }

    public void Play()
    {
        if (_isCanTouch)
        {
            _isCanTouch = false;

            // _isInOut true means shown, so the move goes to _endX. For example, with a start x of
            // 0, the first Play goes to 0 and the next goes to 200.
            float targetX = _isInOut ? _endX : _startX;
            _isInOut = !_isInOut;

            Tweener tweener = _target.DOLocalMoveX(targetX, ANIMATION_DURATION);
            tweener.SetEase(Ease.OutBack);
            tweener.OnComplete(OnComplete);
        }
    }

    /// <summary>
    /// 設定介面直接退場動畫
    /// </summary>
    public void PlayOut()
    {
        if(_isInOut)
        {
            _isInOut = false;
            _target.DOLocalMoveX(_endX, ANIMATION_DURATION);
        }
    }

    void OnComplete()
    {
        _isCanTouch = true;
    }
}
