/*
 * Task button, reachable through a static instance set in Awake. checkNotice reports whether a
 * task can be claimed; clicking hides the badge and opens TaskPanel.
 */
using VelviBex.UI;
using UnityEngine;

public class Model_TaskBtn : Model_MenubBtn
{
    public static Model_TaskBtn instance;


    void OnDestroy()
	{
        instance = null;
	}
	void Awake()
	{
		instance = this;
	}
    public override bool checkNotice()
    {
		for (int i = 0; i < TaskPanel.dictTasksOfLevel.taskItemsData.Length; i++)
		{
			TaskItemData item = TaskPanel.dictTasksOfLevel.taskItemsData[i];
			// A task counts when maxLevel is strictly above its target and taskNum is below it.
			// For example, maxLevel 5, taskNum 2 and target 3 give true, but maxLevel 3 with
			// target 3 does not.
			if(G.player.maxLevel > item.targetValue && G.taskNum < item.targetValue){
				return true;
            }
        }
        return false;
    }

    public override void clickCallback()
    {
        m_NewNotice.SetActive(false);
		PanelManger.Instance.Show<TaskPanel>("TaskPanel");
    }

}
