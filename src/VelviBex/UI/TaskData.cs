	/*
	 * Asset holding a named task list, created from the editor menu. Each item has a format string
	 * filled with its target value, a reward type and amount.
	 */
	using UnityEngine;
using System;
using UnityEngine.Events;

namespace VelviBex.UI
{
    [CreateAssetMenu(fileName = "TaskData1", menuName = "TaskData", order = 1)]
    public class CustomTaskData : ScriptableObject
    {
        public string taskName;
        //任务列表
        public TaskItemData[] taskItemsData;
    }

    //每一个任务节点数据
    [Serializable]
    public class TaskItemData
    {
        //任务名字
        public string itemName;
        //任务目标值
        public int targetValue;
        //任务奖励类型
        public MenuGlobal.GainRewardType rewardType;
        //任务奖励的数量
        public int rewardNum;
        /// <summary>
        /// Model_TaskItem hides the reward count text when this is false.
        /// </summary>
        public bool showRewardNum = true;
    }
}
