/*
 * Sets a localized tutorial label and lets a close button destroy the panel.
 */
using UnityEngine;

public class UINovicePanel : MonoBehaviour
{
    public void Init()
    {
        UILabel lab = transform.Find("Sprite/Tutorial").GetComponent<UILabel>();
        lab.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("tutorial");

        GameObject closedBtn = transform.Find("ClosedBtn").gameObject;
        UIEventListener.Get(closedBtn).onClick = ClosedClick;
    }

    void ClosedClick(GameObject button)
    {
        // Detaching first takes the panel out of its parent's hierarchy at once, since Destroy
        // only takes effect at the end of the frame.
        transform.SetParent(null);
        Destroy(gameObject);
    }
}
