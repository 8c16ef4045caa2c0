/*
 * Plays NGUI tweens by adding tween components to a target and removing them with coroutines run
 * on a lazily created, scene-persistent instance. Static helpers attach a transform or widget to a
 * parent and reset it to sit at that parent's origin or fill its bounds. The tween methods that
 * clean up after themselves are instance methods because that timed cleanup runs as coroutines on
 * this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// NGUI UI Helper
/// </summary>
public class NGUIUIHelper : MonoBehaviour
{

    #region class defined method

    /// <summary>
    /// defined method
    /// </summary>
    public void PlayMove(GameObject parent , Vector3 from , Vector3 to , float duration)
    {
        // Each call adds a new TweenPosition, so overlapping calls stack separate tweens on the
        // same object.
        TweenPosition tween = parent.AddComponent<TweenPosition>();
        tween.style = UITweener.Style.Once;
        tween.duration = duration;
        tween.from = from;
        tween.to = to;
        tween.PlayForward();

        StartCoroutine(DestroyComponent(tween , duration));
    }

    /// <summary>
    /// defined method
    /// </summary>
    public void PlayBlink(GameObject parent , float delay, float duration)
    {
        TweenAlpha tween = parent.AddComponent<TweenAlpha>();
        tween.style = UITweener.Style.Once;
        tween.delay = delay;
        tween.from = 0;
        tween.to = 1;
        tween.duration = duration;
        tween.PlayForward();

        // Cleanup waits for delay plus duration, e.g. 0.5 + 1 removes the tween after 1.5 seconds.
        StartCoroutine(DestroyComponent(tween, duration + delay));
    }

    /// <summary>
    /// defined method
    /// </summary>
    public void PlayFade(GameObject parent , float from , float to , float duration , int count)
    {
        // Any TweenAlpha already on parent, including one left by FadeOut, makes this call do
        // nothing.
        TweenAlpha tween = parent.GetComponent<TweenAlpha>();
        if (tween != null)
            return;
        tween = parent.AddComponent<TweenAlpha>();
        StartCoroutine(PlayFadeLoop(parent, tween, from, to, duration, count));
    }

    IEnumerator PlayFadeLoop(GameObject parent , TweenAlpha ta , float from, float to, float duration, int count)
    {
        for (int i = 0; i < count; i++)
        {
            ta.ResetToBeginning();
            ta.style = UITweener.Style.Once;
            ta.delay = 0;
            ta.duration = duration;
            // Even passes run from→to and odd passes back; from 1, to 0, count 3 plays 1→0, 0→1,
            // 1→0.
            if(i % 2 == 0)
            {
                ta.from = from;
                ta.to = to;
            }
            else
            {
                ta.from = to;
                ta.to = from;
            }
            ta.PlayForward();

            yield return new WaitForSeconds(duration);
        }

        // Parent must carry a UITexture; its alpha ends at 0 whatever to is, immediately when
        // count is 0.
        UITexture tex = parent.GetComponent<UITexture>();
        tex.alpha = 0f;
        Destroy(ta);

    }
    #endregion

    #region private method
    static NGUIUIHelper _instance;
    /// <summary>
    /// NGUI
    /// </summary>
    public static NGUIUIHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("NGUIUIHelper");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<NGUIUIHelper>();
            }

            return _instance;
        }
    }

    static public void SetWidgetAnchor(GameObject parent , UIWidget child)
    {
        child.SetAnchor(parent);
        child.topAnchor.absolute = 0;
        child.bottomAnchor.absolute = 0;
        child.leftAnchor.absolute = 0;
        child.rightAnchor.absolute = 0;

        // Zero offsets stretch the child to the parent's edges; OnStart computes anchors once, not
        // every frame.
        child.updateAnchors = UIRect.AnchorUpdate.OnStart;
    }
    static public void AddParentReset(Transform parent, Transform t)
    {
        t.SetParent(parent);

        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        // The copied layer keeps the child visible to the same cameras as the parent.
        t.gameObject.layer = parent.gameObject.layer;
        t.gameObject.SetActive(true);

        NGUITools.MarkParentAsChanged(t.gameObject);
    }
    
    /// <summary>
    /// fade out
    /// </summary>
    static public void FadeOut(GameObject parent , float delay , float duration)
    {
        TweenAlpha tween = parent.AddComponent<TweenAlpha>();
        tween.style = UITweener.Style.Once;
        tween.delay = delay;
        tween.from = 1;
        tween.to = 0;
        tween.duration = duration;
        // No cleanup runs, so this TweenAlpha stays on parent and later PlayFade calls on it
        // return early.
        tween.PlayForward();
    }    

    IEnumerator DestroyComponent(Component component ,float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        Destroy(component);
    }
    #endregion
}
