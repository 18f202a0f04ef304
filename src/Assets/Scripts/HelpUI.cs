/*
 * Shows a fading help dialog that offers paid help or free ad-based help, and reports the player's
 * choice through the callbacks passed to Show. The _done flag lets only the first choice count for
 * each Show, and each choice starts the reverse fade that deactivates the object.
 */
using PelneVia;
using UnityEngine;

public class HelpUI : MonoBehaviour
{
    public UILabel PayLbl;
    public UILabel AdLbl;

    private bool _done;
    private Callback _onBuyCallback;
    private Callback _onAdsCallback;
    private Callback _onCancelCallback;

    public void OnBuyMoney()
    {
        if (_done)
            return;
        if (_onBuyCallback != null)
            _onBuyCallback();
        Hide();
    }

    public void OnBuyAds()
    {
        if (_done)
            return;
        if (_onAdsCallback != null)
            _onAdsCallback();
        Hide();
    }

    void Hide()
    {
        var twalpha = GetComponent<TweenAlpha>();
            twalpha.SetOnFinished(() => { gameObject.SetActive(false); });
        twalpha.PlayReverse();
        _done = true;
    }

    public void OnBuyCancel()
    {
        if (_done)
            return;
        // Cancel hides the dialog before calling back, unlike the two buy handlers, which call
        // back first.
        Hide();
        if (_onCancelCallback != null)
            _onCancelCallback();
    }

    public void Show(int adValue, bool ads, Callback buyMoneyCallback, Callback buyAdsCallback, Callback cancelCallback)
    {
        _done = false;
        _onBuyCallback = buyMoneyCallback;
        _onAdsCallback = buyAdsCallback;
        _onCancelCallback = cancelCallback;

        gameObject.SetActive(true);

        AdLbl.text = ads ? "Free Help!" : "Free help not available!";
        PayLbl.text = "Pay $" + adValue.ToString();
        UIButton btn = AdLbl.GetComponentInParent<UIButton>();
        btn.isEnabled = ads;

        var twalpha = GetComponent<TweenAlpha>();
        // Clears the deactivation handler set by an earlier Hide, so the forward fade does not
        // turn the dialog off.
        twalpha.onFinished.Clear();
        twalpha.value = 0f;
        twalpha.PlayForward();
    }
}
