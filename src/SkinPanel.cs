/*
 * Panel opened by the skin button; it adds no behaviour beyond PanelBase.
 */
using VelviBex.UI;
using UnityEngine;
using UnityEngine.UI;

public class SkinPanel : PanelBase
{
    private void Start() {

    }
    private void Update() {

    }
}
