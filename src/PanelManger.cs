/*
 * Keeps a static stack of open panels and a shared cover image that sits just beneath the top
 * panel. Show spawns a panel by name from Pool, parents it under the UI panel layer and raises the
 * cover. In turn mode, Show also hides the previous top panel before opening and pushing the new
 * one. When a panel closes, PanelBase calls HideFix, which removes it and either fades the cover
 * out or raises the next panel, reopening that panel in turn mode. HideFix reaches the manager
 * only through the static Instance set in Awake.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// panel管理类
/// </summary>
public class PanelManger : MonoBehaviour
{
    /// <summary>
    /// Cover遮罩Image
    /// </summary>
    [SerializeField]
    protected Image m_CoverImage;

    readonly float m_CoverMotionTime = 0.25f;


    public static PanelManger Instance;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    public void Start()
    {

    }

    internal enum PanelShowType
    {
        cover,
        turn
    }
    [SerializeField]
    static internal PanelShowType panelShowType = PanelShowType.cover;
    
    /// <summary>
    /// 显示遮罩
    /// </summary>
    /// <param name="show"></param>
    internal void ShowCover(bool show)
    {
        if (m_CoverImage == null)
        {
            return;
        }
        if (m_CoverImage.gameObject.activeInHierarchy && !show)
        {
            // The fade-out deactivates the cover when it completes. DOKill in the show branch
            // cancels that completion if the cover is shown again mid-fade.
            m_CoverImage.DOFade(0, m_CoverMotionTime).OnComplete(() =>
            {
                m_CoverImage.gameObject.SetActive(false);
            });
        }
        else
        {
            if (show)
            {
                // Fading in starts when the cover was inactive or not fully shown (a fade-out
                // still running is stopped); otherwise it is only re-ordered.
                if (!m_CoverImage.gameObject.activeInHierarchy || m_CoverImage.color.a < 1)
                {
                    m_CoverImage.DOKill();
                    m_CoverImage.gameObject.SetActive(true);
                    m_CoverImage.DOFade(1, m_CoverMotionTime);
                }
                // Runs even when no fade is needed, so the cover always moves above existing
                // panels before the target panel is placed above it, giving the order cover then
                // panel.
                SetCoverOnTop();
            }
        }
    }

    /// <summary>
    /// 设置遮罩超前
    /// </summary>
    internal void SetCoverOnTop()
    {
        if (m_CoverImage != null)
        {
            // 遮罩超前
            m_CoverImage.rectTransform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// 设置遮罩的层级索引
    /// </summary>
    int _coverLayerIndex
    {
        set
        {
            if (m_CoverImage != null)
            {
                m_CoverImage.rectTransform.SetSiblingIndex(value);
            }
        }
    }

    /// <summary>
    /// Panels in show order, with the top one last. A panel shown twice appears twice, and HideFix
    /// removes only its latest entry.
    /// </summary>
    static List<PanelBase> m_PanelIsShown = new List<PanelBase>();
    public T Show<T>(string panelName) where T : PanelBase
    {
        var go = Pool.Spawn(panelName);

        if (!go)//防止出错
        {
            Debug.Log("panel " + panelName + " is null");
            return null;
        }
        var panel = go.GetComponent<PanelBase>();
        panel.rectTransform.SetParent(UIManger.Instance.pannelLayer);
        switch (panelShowType)
        {
            case PanelShowType.cover:
                ShowCover(true);
                break;
            case PanelShowType.turn:
                ShowCover(true);
                int size = m_PanelIsShown.Count;
                if (size>0)
                {
                    // Turn mode parks the previous top panel. It is flagged so its RemovePanel
                    // would only deactivate it, then hidden until HideFix reactivates it.
                    var lastPanel = m_PanelIsShown[size- 1];
                    lastPanel.rectTransform.SetAsLastSibling();
                    lastPanel.inPanelWaitLine = true;
                    lastPanel.gameObject.SetActive(false);
                }
                
                break;
            default:
                break;
        }

        // 打开界面
        panel.OpenPanel();
        // panel界面位于层级内容框最后一个位置
        panel.rectTransform.SetAsLastSibling();
        m_PanelIsShown.Add(panel);
        // The cast throws InvalidCastException when the PanelBase found is not a T, and by then
        // the panel is already opened and recorded.
        return (T)panel;
    }

    public static void HideFix(PanelBase panel)
    {
        Instance._hideFix(panel);
    }
    void _hideFix(PanelBase panel)
    {
        int size = m_PanelIsShown.Count;
        for (int i = size - 1; i >= 0; i--)
        {
            if (m_PanelIsShown[i] == panel)
            {
                m_PanelIsShown.RemoveAt(i);
                size--;
                break;
            }
        }

        // When nothing is left open, the cover fades out. For example, closing B from [A, B]
        // leaves size 1, so A becomes the top and the cover is placed right beneath it.
        if (size <= 0)
        {
            ShowCover(false);
            return;
        }
        var topPanel = m_PanelIsShown[size - 1];

        switch (panelShowType)
        {
            case PanelShowType.cover:
                ShowCover(true);
                break;
            case PanelShowType.turn:
                ShowCover(true);
                topPanel.inPanelWaitLine = false;
                topPanel.gameObject.SetActive(true);
                topPanel.showPanelOfTurn();
                break;
            default:
                break;
        }
        topPanel.rectTransform.SetAsLastSibling();
    }
}
