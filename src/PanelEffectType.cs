/// <summary>
/// 界面效果类型
/// </summary>
public enum PanelEffectType
{
    /// <summary>
    /// The names have no explicit values, so zoom is 0 and each later name counts up by one in
    /// order.
    /// </summary>
    zoom,
    fade,
    slide_left,
    slide_right,
    slide_up,
    slide_down,
    slide_random
}
