/*
 * Shows a text tip under the child Sprite/Label, fades it out, and destroys it after 1.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class UITextTipsLP : MonoBehaviour
{
    public void Init(string text)
    {
        UILabel label = transform.Find("Sprite/Label").GetComponent<UILabel>();
        label.text = text;

        float fadeOutTime = 1.3f;
        NGUIUIHelper.FadeOut(gameObject, 0.8f, 0.5f);
        StartCoroutine(DelayDelete(fadeOutTime));
    }

    IEnumerator DelayDelete(float time)
    {
        yield return new WaitForSeconds(time);
        // Destroy only takes effect at the end of the frame, so detaching first removes the tip
        // from its parent at once.
        transform.SetParent(null);
        Destroy(gameObject);
    }
}
