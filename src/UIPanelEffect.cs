/*
 * Animates the opening and closing of a PanelBase by tweening its anchored position, scale and
 * canvas-group alpha. InitView must run first, because every other method works through the stored
 * panel. SlideEffect stops any running tweens, resets the scale and starts one effect. When the
 * main tween of an effect finishes, OpenComplete or CloseComplete fires the panel's callback. The
 * close path also restores alpha and scale, so the next open starts from full size and opacity.
 * openTime and closeTime are set from outside and supply every duration here.
 */
using UnityEngine;
using VelviBex.UI;

public class UIPanelEffect : MonoBehaviour
{
    //是否有 背景透明度效果；
    public bool useAlphaEffect { private get; set; }
    public float openTime { private get; set; }
    public float closeTime { private get; set; }

    /// <summary>
    /// Public read of closeTime, because the property's getter is private.
    /// </summary>
    public float getCloseTime()
    {
        return this.closeTime;
    }

    /// <summary>
    /// When true, slides start or end a full screen width or height away instead of the short
    /// offset, and slides fade only if useAlphaEffect is set.
    /// </summary>
    public bool isMoveOutScreen { private get; set; }
    private PanelBase m_Panel;

    /// <summary>
    /// Distance in anchored units used for short slides that stay on screen.
    /// </summary>
    readonly Vector2 m_EffectOffsetValue = new Vector2(200, 200);

    /// <summary>
    /// 初始化效果
    /// </summary>
    public void InitView(PanelBase panel)
    {
        m_Panel = panel;
        // The panel starts hidden until an effect or other code shows it.
        m_Panel.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Stops tweens on both targets the effects animate, so a disabled panel is not left moving
        // or fading.
        KillAllTweener();
    }

    private void KillAllTweener()
    {
        VelviBex.UI.Utils.DOKill(m_Panel.rectTransform);
        VelviBex.UI.Utils.DOKill(m_Panel.canvasGroup);
    }

    private void EffectFade(bool isIn, Vector2 position, bool isUseStuckPosition)
    {
        float ToValue = isIn ? 1 : 0;
        float fTime = isIn ? openTime : closeTime;

        if (isIn)
        {
            // Opening with a stuck position places the panel there at once, and only the fade
            // runs.
            if (isUseStuckPosition)
            {
                m_Panel.rectTransform.anchoredPosition = new Vector2(position.x, position.y);
            }
        }
        else
        {
            if (isUseStuckPosition)
            {
                // Closing with a stuck position moves the panel late in the close. The duration
                // argument is 0.2 × closeTime and the delay is 0.7 × closeTime; with closeTime 0.5
                // the move runs from 0.35 s to 0.45 s.
                VelviBex.UI.Utils.DOAnchorPos(m_Panel.rectTransform, position, closeTime * 0.2f, Utils.UIEase.Linear, closeTime * 0.7f);
            }
        }

        // The start alpha is set opposite the target, so the fade always covers the full range.
        m_Panel.alpha = isIn ? 0 : 1;

        VelviBex.UI.Utils.DOFade(m_Panel.canvasGroup, ToValue, fTime, 0, () =>
        {
            if (isIn)
            {
                this.OpenComplete();
            }
            else
            {
                this.CloseComplete();
            }
        });
    }

    private void EffectZoom(bool isIn, Vector2 position, bool isUseStuckPosition)
    {
        float ToValue = isIn ? 1 : 0;
        float fTime = isIn ? openTime : closeTime;
        // OutBack overshoots past full size when opening, and InBack pulls back before shrinking
        // when closing.
        Utils.UIEase easeIn = isIn ? Utils.UIEase.OutBack : Utils.UIEase.InBack;
        if (isIn)
        {
            if (useAlphaEffect)
            {
                // With a fade, the zoom runs between 0.65 and 1, because the fade hides the rest.
                // Without a fade, the panel grows from zero.
                m_Panel.rectTransform.localScale = new Vector3(0.65f, 0.65f, 1);
            }
            else
            {
                m_Panel.rectTransform.localScale = Vector3.zero;
            }
            if (isUseStuckPosition)
            {
                m_Panel.rectTransform.anchoredPosition = new Vector2(position.x, position.y);
            }
        }
        else
        {
            if (isUseStuckPosition)
            {
                VelviBex.UI.Utils.DOAnchorPos(m_Panel.rectTransform, position, closeTime * 0.2f, Utils.UIEase.Linear, closeTime * 0.7f);
            }
            if (useAlphaEffect)
            {
                // Closing with a fade shrinks the panel only to 0.65, and the fade makes it
                // invisible.
                ToValue = 0.65f;
            }
        }

        // The scale tween, not the fade, decides when the open or close callback fires.
        Utils.DOScale(m_Panel.rectTransform, ToValue, fTime, easeIn, 0, () =>
        {
            if (isIn)
            {
                this.OpenComplete();
            }
            else
            {
                this.CloseComplete();
            }
        });

        if (!useAlphaEffect)
        {
            return;
        }

        m_Panel.alpha = isIn ? 0 : 1;

        ToValue = isIn ? 1 : 0;
        // The fade lasts 40% of the effect time. When closing it starts halfway through: with
        // closeTime 0.5 it runs from 0.25 s to 0.45 s. When opening it starts at once.
        fTime = (isIn ? openTime : closeTime) * 0.4f;
        float delayTilefTimeime = isIn ? 0 : closeTime * 0.5f;
        VelviBex.UI.Utils.DOFade(m_Panel.canvasGroup, ToValue, fTime, delayTilefTimeime);

    }

    private void EffectSlide(bool isIn, PanelEffectType slideType, Vector2 position, bool isUseStuckPosition)
    {
        float ToValue = isIn ? 1 : 0;
        float fTime = isIn ? openTime : closeTime;
        Utils.UIEase easeIn = isIn ? Utils.UIEase.OutBack : Utils.UIEase.InBack;

        Vector2 targetPos = Vector2.zero + position;
        // Short slides always fade; full-screen slides fade only when useAlphaEffect is true.
        bool bNeedFadeOut = isMoveOutScreen ? useAlphaEffect:true;

        switch (slideType)
        {
            case PanelEffectType.slide_left:
            case PanelEffectType.slide_right:
            {
                // The direction is −1 for left and +1 for right. For example, slide_left with
                // position (0,0) and a short slide starts the opening panel at (−200,0) and tweens
                // it to (0,0).
                int nDir = slideType == PanelEffectType.slide_left ? -1 : 1;
                if (isIn)
                {
                    if (isMoveOutScreen)
                    {
                        m_Panel.rectTransform.anchoredPosition = new Vector2(nDir * Screen.width, targetPos.y);
                    }
                    else
                    {
                        m_Panel.rectTransform.anchoredPosition = new Vector2(targetPos.x + nDir * m_EffectOffsetValue.x, targetPos.y);
                    }
                }
                else
                {
                    // With a stuck position, a close slides to the given position instead of off
                    // to the side.
                    if (!isUseStuckPosition)
                    {
                        if (isMoveOutScreen)
                        {
                            // A full-screen close sets x to ±Screen.width outright, dropping
                            // position.x, while the short close adds the offset to position.x.
                            targetPos.x = nDir * Screen.width;
                        }
                        else
                        {
                            targetPos.x += nDir * m_EffectOffsetValue.x;
                        }
                    }
                }
            }
            break;
            case PanelEffectType.slide_up:
            case PanelEffectType.slide_down:
            {
                // Down is −1 and up is +1, so an opening slide_up panel starts above its target.
                int nDir = slideType == PanelEffectType.slide_down ? -1 : 1;
                if (isIn)
                {
                    if (isMoveOutScreen)
                    {
                        m_Panel.rectTransform.anchoredPosition = new Vector2(targetPos.x, targetPos.y + nDir * Screen.height);
                    }
                    else
                    {
                        m_Panel.rectTransform.anchoredPosition = new Vector2(targetPos.x, targetPos.y + nDir * m_EffectOffsetValue.y);
                    }
                }
                else
                {
                    if (!isUseStuckPosition)
                    {
                        if (isMoveOutScreen)
                        {
                            targetPos.y = nDir * Screen.height;
                        }
                        else
                        {
                            targetPos.y += nDir * m_EffectOffsetValue.y;
                        }
                    }
                }
            }
            break;
            default:
                break;
        }
        // This tween's completion fires the open or close callback; the optional fade below only
        // changes alpha.
        Utils.DOAnchorPos(m_Panel.rectTransform, targetPos, fTime, easeIn, 0, () =>
        {
            if (isIn)
            {
                this.OpenComplete();
            }
            else
            {
                this.CloseComplete();
            }
        });

        if (!bNeedFadeOut)
        {
            return;
        }
        m_Panel.alpha = isIn ? 0 : 1;

        ToValue = isIn ? 1 : 0;
        fTime = (isIn ? openTime : closeTime) * 0.4f;
        float delayTilefTimeime = isIn ? 0 : closeTime * 0.5f;
        VelviBex.UI.Utils.DOFade(m_Panel.canvasGroup, ToValue, fTime, delayTilefTimeime);
    }

    public void SlideEffect(bool isIn, Vector2 position, bool useStuckPosition = false)
    {
        // Existing tweens are stopped first, so the new effect does not compete with an earlier
        // one.
        KillAllTweener();
        // Opening always slides in from the left and closing always slides out to the right.
        PanelEffectType slideType = isIn ? PanelEffectType.slide_left : PanelEffectType.slide_right;
        // Scale is reset because a zoom may have left the panel at another scale.
        m_Panel.rectTransform.localScale = Vector3.one;

        switch (slideType)
        {
            case PanelEffectType.zoom:
                EffectZoom(isIn, position, useStuckPosition);
                break;
            case PanelEffectType.fade:
                this.EffectFade(isIn, position, useStuckPosition);
                break;
            case PanelEffectType.slide_left:
            case PanelEffectType.slide_right:
            case PanelEffectType.slide_up:
            case PanelEffectType.slide_down:
                if (slideType == PanelEffectType.slide_left)
                {
                    EffectSlide(isIn, PanelEffectType.slide_left, position, useStuckPosition);
                }
                else if (slideType == PanelEffectType.slide_right)
                {
                    EffectSlide(isIn, PanelEffectType.slide_right, position, useStuckPosition);
                }
                else if (slideType == PanelEffectType.slide_up)
                {
                    EffectSlide(isIn, PanelEffectType.slide_up, position, useStuckPosition);
                }
                else if (slideType == PanelEffectType.slide_down)
                {
                    EffectSlide(isIn, PanelEffectType.slide_down, position, useStuckPosition);
                }
                break;
            case PanelEffectType.slide_random:
                PanelEffectType[] types =
                {
                    PanelEffectType.slide_left,
                    PanelEffectType.slide_right,
                    PanelEffectType.slide_up,
                    PanelEffectType.slide_down,
                };

                // Random.Range with ints excludes its upper bound, so each of the four directions
                // can be chosen.
                PanelEffectType ramdomType = types[Random.Range(0, types.Length)];
                EffectSlide(isIn, ramdomType, position, useStuckPosition);
                break;
            default:
                break;
        }
    }

    private void OpenComplete()
    {
        m_Panel.TriggerOpenFucntion();
    }

    private void CloseComplete()
    {
        m_Panel.TriggerCloseFucntion();
        // The panel's close callback runs first. Alpha and scale are then restored for the next
        // open.
        m_Panel.alpha = 1;
        m_Panel.rectTransform.localScale = Vector3.one;
    }
}
