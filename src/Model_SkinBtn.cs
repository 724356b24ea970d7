/*
 * Skin button with no notice badge that opens SkinPanel through PanelManger.
 */
using VelviBex.UI;
using UnityEngine;

public class Model_SkinBtn : Model_MenubBtn
{
    public override bool checkNotice()
    {
        return false;
    }
    public override void clickCallback()
    {
        PanelManger.Instance.Show<SkinPanel>("SkinPanel");
    }
}
