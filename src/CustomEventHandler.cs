/*
 * Turns UGUI pointer and drag events into assignable delegates, so other code can react to clicks,
 * presses, releases, hover and drag on this object without writing its own handler class. The
 * EventSystem calls each interface method, which passes the PointerEventData to the matching
 * Action field. When that field is null, the event is ignored.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace jalvoLia
{
    /// <summary>
    /// 属于UGUI控件扩展
    /// 使UGUI控件可使用鼠标事件
    /// </summary>
    public class CustomEventHandler : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IDragHandler,IPointerUpHandler
    {
        /// <summary>
        /// These are public fields, so assigning with = replaces any earlier listener while += adds
        /// another.
        /// </summary>
        public Action<PointerEventData> ActionDrag;
        public Action<PointerEventData> ActionPointerClick;
        public Action<PointerEventData> ActionPointerDown;
        public Action<PointerEventData> ActionPointerUp;
        public Action<PointerEventData> ActionPointerEnter;
        public Action<PointerEventData> ActionPointerExit;
        //拖拽中
        public void OnDrag(PointerEventData eventData)
        {
            // The null check is needed because an unassigned Action field is null, and invoking it
            // would throw.
            if (null != ActionDrag)
            {
                ActionDrag(eventData);
            }
        }
        //单击
        public void OnPointerClick(PointerEventData eventData)
        {
            if (null != ActionPointerClick)
            {
                ActionPointerClick(eventData);
            }
        }
        //按下
        public void OnPointerDown(PointerEventData eventData)
        {
            if (null != ActionPointerDown)
            {
                ActionPointerDown(eventData);
            }
        }
        //进入
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (null != ActionPointerEnter)
            {
                ActionPointerEnter(eventData);
            }
        }
        //退出
        public void OnPointerExit(PointerEventData eventData)
        {
            if (null != ActionPointerExit)
            {
                ActionPointerExit(eventData);
            }
        }
        //松开
        public void OnPointerUp(PointerEventData eventData)
        {
            if (null != ActionPointerUp)
            {
                ActionPointerUp(eventData);
            }
        }
    }
}
