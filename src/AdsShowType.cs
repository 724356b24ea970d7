/// <summary>
/// 广告展示结果, sent as an event's result.
/// </summary>
public enum AdsShowType
{
    成功,
    没填充,
    失败,
    跳过
}
