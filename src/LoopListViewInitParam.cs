/*
 * Holds the tuning values for a looping list view: the distances at which items are recycled or
 * created, the smooth-scroll and snap limits, and a fallback item size.
 */
using UnityEngine;

public class LoopListViewInitParam
{
    /// <summary>
    /// Each call builds a new instance holding the field defaults, so a caller can change it freely
    /// without affecting other lists.
    /// </summary>
    public static LoopListViewInitParam CopyDefaultInitParam()
    {
        LoopListViewInitParam tInitParam = new LoopListViewInitParam();
        return tInitParam;
    }
    public float mDistanceForRecycle0 = 300; //item 恢复缓冲池的离可见范围的距离
    public float mDistanceForNew0 = 200; //item 需要实例化的项离可见范围的距离
    public float mDistanceForRecycle1 = 300; //item 恢复缓冲池的离可见范围的距离
    public float mDistanceForNew1 = 200; //item 需要实例化的项离可见范围的距离
    public float mSmoothDumpRate = 0.3f; //平滑滚动到指定的item的速度，如果为0，则立即移到目标处
    public float mSnapFinishThreshold = 0.01f; //平滑滚动到指定的item时当距离目标位置小于该值时表示已到达目的地
    public float mSnapVecThreshold = 145; //平滑滚动到指定的item时当速度小于该值时开始减速直接到目标位置
    public float mItemDefaultWithPaddingSize = 20; //当item为空时使用该值作为默认item大小
}
