/*
 * Static hub: BillboardEngine raises the label targets and each subscribed Billboard rebuilds its
 * labels; with no subscribers, raising does nothing.
 */
namespace EventCenter
{
    using UnityEngine;

    public class BillboardEvent
    {
        public delegate void SetBillboardTargetHandler(Transform[] targetTfs);
        public static SetBillboardTargetHandler SetBillboardTargetEvent;

        public static void RaiseSetBillboardTarget(Transform[] targetTfs)
        {
            if (SetBillboardTargetEvent != null)
            {
                SetBillboardTargetEvent.Invoke(targetTfs);
            }
        }
    }
}
