/*
 * Menu button that shows no notice and does nothing when clicked.
 */
using VelviBex.UI;
using UnityEngine;
using UnityEngine.Events;

public class Model_SpecialStage : Model_MenubBtn
{
    public override bool checkNotice()
    {
        return false;
    }

    public override void clickCallback()
    {
        
    }

}
