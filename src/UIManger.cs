/*
 * Spawns a floating diamond amount on the tip layer that pops in, rises and fades out, then
 * destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class UIManger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last awakened instance is the one other code reaches.
    /// </summary>
    public static UIManger Instance;

    public RectTransform tipLayer;     //GUI上图片和数字都放在这一层
    public RectTransform pannelLayer;  //GUI下图片和数字都放在这一层
    public RectTransform diamondText;

    void Awake()
    {
        Instance = this;
    }

    public void ShowDiamod(int num, Vector2 point)
    {
        RectTransform rect = GameObject.Instantiate(diamondText, tipLayer);
        // Random jitter keeps repeated popups from stacking exactly. Example: point (100, 50)
        // lands between x 70 and 130 and between y 50 and 80.
        point.x += Random.Range(-30f, 30f);
        point.y += Random.Range(0, 30f);
        rect.anchoredPosition = point;
        Show(rect);
    }

    void Show(RectTransform rect)
    {
        CanvasGroup cg = rect.GetComponent<CanvasGroup>();
        cg.alpha = 0;

        cg.DOFade(1, 0.25f);
        rect.localScale = Vector3.zero;
        rect.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            float delay = .35f;
            cg.DOFade(0, 0.5f).SetDelay(delay);
            // The rise and fade start 0.35 s after the pop-in scale ends. The object is destroyed
            // when the 150-unit rise completes.
            rect.DOAnchorPosY(rect.anchoredPosition.y + 150, 0.5f).SetDelay(delay).OnComplete(() =>
            {
                Destroy(rect.gameObject);
            });
        });
    }
}
