/*
 * Prop button with no notice badge. Clicking asks SDKManager for a rewarded video; the first
 * callback shows a tip and the other is empty.
 */
using VelviBex.UI;
using UnityEngine;
using UnityEngine.Events;

public class Model_PropBtn : Model_MenubBtn
{
    public override bool checkNotice()
    {
        return false;
    }

    public override void clickCallback()
    {
        SDKManager.Instance.ShowRewardVideoAds(
            new UnityAction(()=>{
                UI_TIP.Show("观看广告成功",1.5f);
            }),"test","1",new UnityAction(()=>{
            }));
    }
}
