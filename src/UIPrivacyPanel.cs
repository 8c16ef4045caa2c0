/*
 * Wires a privacy panel's buttons in Init: three buttons under the scroll view's Grid/Content2
 * each open a fixed web page, and the continue button detaches and destroys the panel. No click
 * does anything until Init has run.
 */
using UnityEngine;

public class UIPrivacyPanel : MonoBehaviour
{
    // Use this for initialization
    public void Init()
    {
        // transform.Find returns null for a missing path, so a renamed child makes the .gameObject
        // access throw.
        GameObject btn = transform.Find("ContinueBtn").gameObject;
        UIEventListener.Get(btn).onClick = ContinueBtnClick;

        GameObject btn1 = transform.Find("ScrollView/Grid/Content2/btn1").gameObject;
        UIEventListener.Get(btn1).onClick = btn1Click;

        GameObject btn2 = transform.Find("ScrollView/Grid/Content2/btn2").gameObject;
        UIEventListener.Get(btn2).onClick = btn2Click;

        GameObject btn3 = transform.Find("ScrollView/Grid/Content2/btn3").gameObject;
        UIEventListener.Get(btn3).onClick = btn3Click;
    }

    public void btn1Click(GameObject button)
    {
        Application.OpenURL("https://support.apple.com/en-us/HT202039");
    }

    public void btn2Click(GameObject button)
    {
        Application.OpenURL("http://privacy-policy.example/2018/04/privacy-policy.html");
    }

    public void btn3Click(GameObject button)
    {
        Application.OpenURL("http://privacy-policy.example/2018/04/terms-of-service.html");
    }

    public void ContinueBtnClick(GameObject button)
    {
        Closed();
    }

    void Closed()
    {
        // Detaching first removes the panel from its parent immediately, while Destroy waits until
        // the frame ends.
        transform.SetParent(null);
        Destroy(gameObject);
    }
}
