/*
 * Shows a short floating tip taken from the pool under the UI manager's tip layer, with or without
 * an icon sprite. The tip fades in and scales up with an overshoot. After delayTime it rises to
 * startY while fading out, and then it returns itself to the pool. All tweens use SetUpdate(true),
 * so they run on unscaled time and keep moving when Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_TIP : MonoBehaviour
{
    private CanvasGroup canvasGroup;
    private RectTransform rectTransform;
    private Text text;

    [SerializeField] private Image icon;

    public static void Show(string tip, float delayTime = 0)
    {
        UI_TIP tipUI = Pool.Spawn("UI_TIP", UIManger.Instance.tipLayer).GetComponent<UI_TIP>();
        
        if (tipUI.icon != null)
        {
            tipUI.icon.enabled = false;
        }
        
        tipUI.InitData(true);
        tipUI.ShowTip(tip, delayTime);
    }

    public static void Show(string tip, Sprite head, float delayTime = 0)
    {
        UI_TIP tipUI = Pool.Spawn("UI_TIP", UIManger.Instance.tipLayer).GetComponent<UI_TIP>();
        if (tipUI.icon != null)
        {
            tipUI.icon.enabled = true;
            tipUI.icon.sprite = head;
        }

        tipUI.InitData(false);
        tipUI.ShowTip(tip, delayTime);
    }

    /// <summary>
    /// Half the screen height in units of a 720-wide reference, fixed when the component is
    /// created. For example, a 720×1280 screen gives 640, and a 1280×720 screen gives 202.5. Tips
    /// start 350 below this value.
    /// </summary>
    float startY = 720.0f / Screen.width * Screen.height * 0.5f;

    private void InitData(bool posi = true)
    {
        // Components are looked up once and then reused each time the pooled object is shown
        // again.
        if (text == null)
        {
            text = GetComponentInChildren<Text>();
            rectTransform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
        }

        // Without an icon the text sits at x −4; with an icon it moves to x 66 to leave room.
        if (posi)
        {
            text.rectTransform.localPosition = new Vector3(-4, 0, 0);
        }
        else
        {
            text.rectTransform.localPosition = new Vector3(66, 0, 0);
        }

        rectTransform.localPosition = Vector3.zero;
        rectTransform.localScale = Vector3.zero;
        rectTransform.localEulerAngles = Vector3.zero;
        rectTransform.anchoredPosition = new Vector2(0, startY - 350);
        canvasGroup.alpha = 0f;
    }

    private void ShowTip(string tip, float delayTime)
    {
        text.text = tip;
        // Clears tweens left on a reused object before starting new ones.
        rectTransform.DOKill();
        canvasGroup.DOKill();

        canvasGroup.DOFade(1, 0.3f).SetUpdate(true);
        rectTransform.DOScale(1f, 0.5f).SetUpdate(true).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // The fade-out starts 0.2 s after the rise, and both end together. With delayTime 1,
            // the rise runs from 1 s to 1.5 s after scale-up and the fade from 1.2 s to 1.5 s.
            canvasGroup.DOFade(0, 0.3f).SetDelay(delayTime + 0.2f).SetUpdate(true);
            rectTransform.DOAnchorPosY(startY, 0.5f).SetDelay(delayTime).SetUpdate(true).OnComplete(() => { Pool.Remove(this.gameObject); });
        });
    }
}
