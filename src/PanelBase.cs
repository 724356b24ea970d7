/*
 * Runs a UI panel's open and close cycle using a UIPanelEffect and a CanvasGroup, both of which
 * Awake makes sure exist. OpenPanel and ClosePanel both lock input and activate the object, raise
 * their start event, then start the slide. The finish handlers then either unlock the panel or run
 * the deferred callback and schedule removal. Closing also tells PanelManger to drop the panel
 * from its shown list. RemovePanel then deactivates the object or returns it to Pool, depending on
 * poolName and inPanelWaitLine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// panel基类
/// </summary>
public class PanelBase : MonoBehaviour
{
	/// <summary>
	/// panel具有响应click事件（close 事件）的button所使用的Button组件
	/// </summary>
	public Button closeButton;

	/// <summary>
	/// 延迟关闭执行的函数
	/// </summary>
	private UnityAction m_DelayCallback;

	[HideInInspector]
	/// <summary>
	/// 界面关闭，启动效果触发
	/// </summary>
	public UnityEvent onCloseStart = new UnityEvent();
	[HideInInspector]
	/// <summary>
	/// 界面关闭，效果完成触发
	/// </summary>
	public UnityEvent onCloseFinish = new UnityEvent();
	[HideInInspector]
	/// <summary>
	/// 界面打开，启动效果触发
	/// </summary>
	public UnityEvent onOpenStart = new UnityEvent();
	[HideInInspector]
	/// <summary>
	/// 界面打开，效果完成触发
	/// </summary>
	public UnityEvent onOpenFinish = new UnityEvent();
	/// <summary>
	/// 记录panel的Transform Component
	/// </summary>
	public RectTransform rectTransform { get; private set; }
	/// <summary>
	/// 界面效果
	/// </summary>
	public UIPanelEffect panelEffect { get; private set; }

	/// <summary>
	/// CanvasGroup Component
	/// </summary>
	public CanvasGroup canvasGroup { get; private set; }

	/// <summary>
	/// CanvasGroup return null: alpha = 1.
	/// else set alpha value; 
	/// </summary>
	public float alpha
	{
		get
		{
			if (canvasGroup == null)
			{
				return 1;
			}
			else
			{
				return canvasGroup.alpha;
			}
		}
		set
		{
			if (canvasGroup != null)
			{
				canvasGroup.alpha = value;
			}
		}
	}
	/// <summary>
	/// Filled from the GameObject name in Awake. An empty value makes ClosePanel skip
	/// PanelManger.HideFix and makes RemovePanel only deactivate the object; any other value sends
	/// removal through Pool.
	/// </summary>
	internal string poolName = "";

	/// <summary>
	/// 初始化
	/// </summary>
	protected virtual void Awake()
	{
		poolName = gameObject.name;

		rectTransform = transform as RectTransform;
		if (closeButton != null)
		{
			closeButton.onClick.AddListener(OnClickCloseBtn);
		}
		// Missing components are added here, so after Awake the null branches in OpenPanel,
		// ClosePanel, alpha and isLock only matter if a component is later removed.
		panelEffect = GetComponent<UIPanelEffect>();
		if (panelEffect == null)
		{
			panelEffect = gameObject.AddComponent<UIPanelEffect>();
		}
		canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}

		panelEffect.InitView(this);
	}

	/// <summary>
	/// 打开panel
	/// </summary>
	public virtual void OpenPanel()
	{
		PreparePanel();
		onOpenStart?.Invoke();
		if (panelEffect != null)
		{
			panelEffect.SlideEffect(true, Vector2.zero);
		}
		else
		{
			TriggerOpenFucntion();
		}
	}
	protected virtual void PreparePanel()
	{
		// Input stays blocked for the whole animation. TriggerOpenFucntion clears the lock, while
		// the close path leaves it set until the panel is opened again.
		isLock = true;
		if (panelEffect != null)
		{
			panelEffect.enabled = true;
			panelEffect.useAlphaEffect = false;
			panelEffect.openTime = 0.25f;
			panelEffect.closeTime = 0.25f;
			panelEffect.isMoveOutScreen = true;
		}
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
	public virtual void TriggerOpenFucntion()
	{
		isLock = false;
		onOpenFinish?.Invoke();
	}



	public void showPanelOfTurn()
	{
		// Invoke finds the method by its name string, so renaming _showPanelOfTurn stops the
		// reopen. For example, if getCloseTime returns 0.25 s, the reopen fires at 0.30 s.
		Invoke("_showPanelOfTurn", panelEffect.getCloseTime() + 0.05f);
	}

	public void _showPanelOfTurn()
	{
		OpenPanel();
	}

	/// <summary>
	/// close button event
	/// </summary>
	protected virtual void OnClickCloseBtn()
	{
		ClosePanel();
	}

	/// <summary>
	/// 关闭界面
	/// </summary>
	/// <param name="delayCallback">延迟关闭执行的函数</param>
	public virtual void ClosePanel(UnityAction delayCallback = null)
	{
		PreparePanel();//动画前准备
		m_DelayCallback = delayCallback;
		// 启动关闭效果触发事件
		onCloseStart?.Invoke();
		if (panelEffect != null)
		{
			panelEffect.SlideEffect(false, rectTransform.anchoredPosition);
		}
		else
		{
			TriggerCloseFucntion();
		}

		// PanelManger is told when the close starts, not when the slide ends, so the panel below
		// begins its restore while this one is still moving out.
		if (!string.IsNullOrEmpty(poolName))
		{
			PanelManger.HideFix(this);
		}
	}

	/// <summary>
	/// 效果关闭完毕后，触发关闭后操作的处理
	/// </summary>
	public virtual void TriggerCloseFucntion()
	{
		// 关闭完成
		onCloseFinish?.Invoke();
		// 触发关闭后延迟执行函数
		m_DelayCallback?.Invoke();
		StartCoroutine(RemovePanel());
	}

	IEnumerator RemovePanel()
	{
		// Waits about five frames' worth of the last frame time, e.g. 5 × 0.0167 s ≈ 0.083 s at 60
		// fps.
		var time = Time.deltaTime * 5;
		yield return new WaitForSeconds(time);
		if (string.IsNullOrEmpty(poolName))
		{
			gameObject.SetActive(false);
		}
		else
		{
			// A panel parked behind a newer one in turn mode is only hidden so PanelManger can
			// reactivate it later; otherwise the object goes back through Pool.Remove.
			if (!inPanelWaitLine)
			{
				Pool.Remove(gameObject);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}

	internal bool inPanelWaitLine;
	/// <summary>
	/// 锁界面
	/// </summary>
	public virtual bool isLock
	{
		get
		{
			if (canvasGroup == null)
			{
				return false;
			}
			return !canvasGroup.interactable;
		}
		set
		{
			if (canvasGroup != null)
			{
				canvasGroup.interactable = !value;
			}
		}
	}

	/// <summary>
	/// 销毁函数
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (onCloseStart != null)
		{
			onCloseStart.RemoveAllListeners();
		}
		if (onCloseFinish != null)
		{
			onCloseFinish.RemoveAllListeners();
		}
		if (onOpenStart != null)
		{
			onOpenStart.RemoveAllListeners();
		}
		if (onOpenFinish != null)
		{
			onOpenFinish.RemoveAllListeners();
		}
	}
}
