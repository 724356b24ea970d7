using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;

namespace VelviBex.UI
{
    /**
     *任务节点显示
     */
    public class Model_TaskItem : MonoBehaviour
    {
        //领取按钮
        public Button gainBtn;
        //任务文本
        public Text mTitleText;
        //完成标记
        public GameObject mFinishFlag;
        //任务领取状态
        MenuGlobal.GainRewardState mRewardState;
        //奖励类型
        [UnityEngine.HideInInspector]
        public MenuGlobal.GainRewardType mRewardType;
        //奖励物体
        public GameObject mRewardObject;
        //奖励数量文本
        public Text mRewardNumText;
        //奖励数量
        int mRewardNum = 1;
        //奖励图标
        public Image mRewardIcon;
        //领取回调
        public  UnityAction gainCallback;

        //初始化数据
        public void loadData(MenuGlobal.GainRewardState rewardState,TaskItemData itemData,UnityAction gainCallbackTmp)
        {
            mRewardState = rewardState;
            mRewardType = itemData.rewardType;
            mRewardNum = itemData.rewardNum;
            gainCallback = gainCallbackTmp;
            //显示任务进度
            mTitleText.text = string.Format(itemData.itemName, itemData.targetValue);
            //设置奖励图片
            string iconPath = MenuGlobal.getRewardIconPath(itemData.rewardType);
            // The path is relative to a Resources folder; if no sprite is found there, the icon is
            // left without a sprite.
            mRewardIcon.sprite = Resources.Load<Sprite>(iconPath);
            // Set on every load so a reused item does not keep the visibility from an earlier
            // task.
            mRewardNumText.gameObject.SetActive(itemData.showRewardNum);
            if (itemData.showRewardNum)
            {
                //设置奖励数量文本
                mRewardNumText.text = "" + itemData.rewardNum;
            }
            updateState(rewardState);
        }

        public void  updateState(MenuGlobal.GainRewardState rewardState)
        {
            mRewardState = rewardState;
            if (mRewardState == MenuGlobal.GainRewardState.GRS_Finish)
            {
                mFinishFlag.SetActive(true);
                mRewardObject.SetActive(false);
            }
            else
            {
                mFinishFlag.SetActive(false);
                mRewardObject.SetActive(true);
                // Only the claimable state shows the claim button. It also moves the count's
                // parent node under the button, so the count appears on it; any other state hides
                // the button and puts the node back under the reward.
                if (mRewardState == MenuGlobal.GainRewardState.GRS_AbleGain)
                {
                    //标记状态为领取奖励
                    gainBtn.gameObject.SetActive(true);
                    //修改数量父节点
                    mRewardNumText.transform.parent.SetParent(gainBtn.gameObject.transform);
                }
                else
                {
                    gainBtn.gameObject.SetActive(false);
                    mRewardNumText.transform.parent.SetParent(mRewardObject.transform);
                }
            }
        }

        protected void Awake()
        {
            //领取
            gainBtn.onClick.AddListener(delegate ()
            {
                // Calls gainCallback directly, so loadData must have set it before any click. This
                // listener does not mark the item finished.
                gainCallback();
            });
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        //点击领取奖励
        protected  void gainBtnClick()
        {
            if (gainCallback != null)
            {
                gainCallback();
            }
            // Marked finished after the callback runs, which hides the reward and shows the finish
            // flag.
            updateState(MenuGlobal.GainRewardState.GRS_Finish);
        }
    }
}
