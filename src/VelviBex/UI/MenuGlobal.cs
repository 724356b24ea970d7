/*
 * Holds shared menu state: reward and task-state enums, reward icon paths, and the gold count. The
 * count is saved in PlayerPrefs and shown by Model_GoldShowMenu.
 */
using UnityEngine;

namespace VelviBex.UI
{
    public class MenuGlobal
    {
        /// <summary>
        /// -1 means not yet read; the getter loads it from PlayerPrefs on first use and caches it.
        /// </summary>
        static int m_Gold = -1;

        static string m_GoldID = "MenuGlobal.gold";

        /// <summary>
        /// Gives a Resources path that Model_TaskItem loads as the reward sprite.
        /// </summary>
        public static string getRewardIconPath(GainRewardType rewardType)
        {
            string iconPath = "commonMenu/task/rewardGold";
            switch (rewardType)
            {
                case GainRewardType.GRT_Gold:
                    iconPath = "commonMenu/task/rewardGold";
                    break;
                case GainRewardType.GRT_Skin1:
                    iconPath = "commonMenu/task/rewardGold";
                    break;
            }

            return iconPath;
        }

        //任务奖励类型
        public enum GainRewardType
        {
            GRT_Gold,
            GRT_Skin1
        }

        //任务完成状态
        public enum GainRewardState
        {
            GRS_UnGain,
            GRS_AbleGain,
            GRS_Finish
        }

        public static int gold
        {
            get
            {
                if (m_Gold < 0)
                {
                    m_Gold = PlayerPrefs.GetInt(m_GoldID, 0);
                }
                return m_Gold;
            }
            set
            {
                // Only a changed value is saved and redrawn, so setting the current gold again
                // does no work.
                if (m_Gold != value)
                {
                    m_Gold = value;
                    PlayerPrefs.SetInt(m_GoldID, m_Gold);
                    //更新UI
                    Model_GoldShowMenu.updateUI();
                }
            }
        }
    }
}
