/*
 * Builds and refreshes scrollable reward lists, one page per tasksDataArr entry: page 0 gates
 * rewards on level progress and page 1 on daily sign-in. Awake clones a template row for each task
 * once, and every panel opening re-evaluates row states through UpdatePage and gateState. Claiming
 * a gold reward changes global state in G and refreshes that page.
 */
using UnityEngine;
using VelviBex.UI;
using DG.Tweening;
using UnityEngine.UI;
using VelviBex;
using UnityEngine.Events;

#pragma warning disable 108

/// <summary>
/// 任务面板
/// </summary>
public class TaskPanel : PanelBase
{
    /// <summary>
    /// Point at pages 0 and 1 of tasksDataArr. They are only set at the end of Awake, so Awake
    /// needs at least two entries.
    /// </summary>
    public static CustomTaskData dictTasksOfLevel;
    public static CustomTaskData dictTasksOfSign;

    /// <summary>
    /// 每页任务列表根据任务条目自动调整卡牌大小，但要为上下空白留下空白范围
    /// </summary>
    public int pageContextTopPadding;


    /// <summary>
    /// Read by the same index as pagesContext, so both arrays need matching order and length.
    /// </summary>
    public CustomTaskData[] tasksDataArr = new CustomTaskData[0];
    public ScrollRect[] pagesContext = new ScrollRect[0];

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < pagesContext.Length; i++)
        {
            loadPage(i);
        }

        //每次开启刷新
        onOpenStart.AddListener(() =>
        {
            for (int i = 0; i < pagesContext.Length; i++)
            {
                UpdatePage(i);
            }
        });

        dictTasksOfLevel = tasksDataArr[0];
        dictTasksOfSign = tasksDataArr[1];
    }

    public void loadPage(int index)
    {
        TaskItemData[] itemsData = tasksDataArr[index].taskItemsData;

        var content = pagesContext[index].content;
        // The first child is the template row, and it is reused as row 0.
        var item0 = content.GetChild(0).gameObject.GetComponent<Model_TaskItem>();

        // Example: a 100-unit row gives itemH 120, so 5 tasks with padding 40 make the content 640
        // tall.
        var itemH = item0.GetComponent<RectTransform>().rect.height * 1.2f; //max margin 0.2

        //参数化滚动矩形
        content.sizeDelta = new Vector2(content.sizeDelta.x, itemH * itemsData.Length + pageContextTopPadding);

        Model_TaskItem itemInstance = null;
        for (int i = 0; i < itemsData.Length; i++)
        {
            if (i == 0) itemInstance = item0;
            else
            {
                itemInstance = GameObject.Instantiate(item0);
                itemInstance.transform.SetParent(item0.transform.parent);
                // Reparenting can keep a scale from the old parent, so the scale is reset to 1.
                itemInstance.transform.localScale = Vector3.one;
            }

            var itemData = itemsData[i];
            // Only gold rewards change anything when claimed. Other reward types do nothing.
            itemInstance.loadData(MenuGlobal.GainRewardState.GRS_UnGain, itemData, () =>
            {
                var type = itemData.rewardType;
                switch (type)
                {
                    case MenuGlobal.GainRewardType.GRT_Gold:
                        {
                            G.player.gold += itemData.rewardNum;
                            G.updateGoldUI();

                            // On the sign-in page a claim advances the day count and blocks any
                            // further claim until signFinish is cleared.
                            if (index == 1)
                            {
                                G.signDay++;
                                G.signFinish = true;
                            }
                            else
                            {
                                // On the level page, progress is the target of the last claimed
                                // task.
                                G.taskNum = itemData.targetValue;
                            }

                            // Refreshing moves the claimable mark to the next row.
                            UpdatePage(index);
                        }
                        break;
                }
            });
        }
    }

    public void UpdatePage(int index)
    {
        // Row i is paired with data entry i, so child order must follow data order.
        var items = pagesContext[index].content.GetComponentsInChildren<Model_TaskItem>();
        for (int i = 0; i < items.Length; i++)
        {
            var item = items[i];
            var itemData = tasksDataArr[index].taskItemsData[i];
            var state = gateState(index, itemData);
            item.updateState(state);

            // Stops at the first claimable row, so later rows keep their previous state and only
            // one row can be claimed at a time.
            if (state == MenuGlobal.GainRewardState.GRS_AbleGain) break;
        }
    }

    public MenuGlobal.GainRewardState gateState(int index, TaskItemData taskItemData)
    {
        var gainState = MenuGlobal.GainRewardState.GRS_UnGain;
        switch (index)
        {
            case 0:
                {
                    // Example: maxLevel 6 and taskNum 3 make a target-3 task Finish and a target-5
                    // task AbleGain, while a target-6 task stays UnGain.
                    if (G.player.maxLevel > taskItemData.targetValue)
                    {
                        if (G.taskNum >= taskItemData.targetValue)
                            gainState = MenuGlobal.GainRewardState.GRS_Finish;
                        else
                            gainState = MenuGlobal.GainRewardState.GRS_AbleGain;
                    }
                    break;
                }
            case 1:
                {
                    // Example: signDay 2 with signFinish false makes target 2 Finish and target 3
                    // AbleGain.
                    if (G.signDay >= taskItemData.targetValue)
                        gainState = MenuGlobal.GainRewardState.GRS_Finish;
                    else if (!G.signFinish && G.signDay < taskItemData.targetValue)
                        gainState = MenuGlobal.GainRewardState.GRS_AbleGain;
                    break;
                }
        }
        return gainState;
    }
}
