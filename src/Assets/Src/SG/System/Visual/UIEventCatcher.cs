/*
 * Turns Unity EventSystem pointer, scroll and move callbacks on this element into triggers on the
 * UIEventAgent of the current view. That view comes from the enclosing UIVisualContainer. Each
 * explicit interface handler forwards to a protected virtual method, so a subclass can intercept
 * it. Each virtual method goes through AccessEvent, which does nothing when no active container is
 * found. A click is first throttled by clickInterval in real time, then dropped if the pressed
 * object has a Button that is not interactable.
 */
using Assets.Src.Core.Framework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Src.SG.System.Visual
{
    public class UIEventCatcher : UIVisualElement
      , IPointerDownHandler
      , IPointerUpHandler
      , IPointerClickHandler
      , IScrollHandler
      , IMoveHandler
    {
        /// <summary>
        /// Minimum real-time gap in seconds between two forwarded clicks; a click that comes sooner
        /// is ignored.
        /// </summary>
        [SerializeField]
        private float clickInterval = 0.3f;

        /// <summary>
        /// Real time of the last click that passed the throttle; null until the first click, which
        /// always passes.
        /// </summary>
        private float? mLastClickTime;

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            OnDown(eventData);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            OnUp(eventData);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (mLastClickTime.IsNull())
            {
                mLastClickTime = Time.realtimeSinceStartup;
            }
            else
            {
                float now = Time.realtimeSinceStartup;
                // With the default 0.3, a click at 10.0 and then one at 10.2 drops the second, and
                // the stored time stays 10.0. A click at 10.35 then passes and becomes the new
                // reference.
                if (now - mLastClickTime.Value < clickInterval)
                {
                    return;
                }
                mLastClickTime = now;
            }
            // The time was already recorded above, so a click on a non-interactable Button still
            // starts a new throttle interval.
            if (eventData.IsNotNull() && eventData.pointerPress.IsNotNull())
            {
                var btn = eventData.pointerPress.GetComponent<UnityEngine.UI.Button>();
                if (btn.IsNotNull() && !btn.IsInteractable())
                {
                    return;
                }
                OnClick(eventData);
            }
        }

        void IScrollHandler.OnScroll(PointerEventData eventData)
        {
            OnScroll(eventData);
        }

        void IMoveHandler.OnMove(AxisEventData eventData)
        {
            OnMove(eventData);
        }

        /// <summary>
        /// An override replaces the trigger unless it calls the base method.
        /// </summary>
        protected virtual void OnDown(PointerEventData eventData)
        {
            AccessEvent(e =>
            {
                e.onDown.Trigger(this, eventData);
            });
        }

        protected virtual void OnUp(PointerEventData eventData)
        {
            AccessEvent(e =>
            {
                e.onUp.Trigger(this, eventData);
            });
        }

        protected virtual void OnClick(PointerEventData eventData)
        {
            AccessEvent(e =>
            {
                e.onClick.Trigger(this, eventData);
            });
        }

        protected virtual void OnScroll(PointerEventData eventData)
        {
            AccessEvent(e =>
            {
                e.onScroll.Trigger(this, eventData);
            });
        }

        protected virtual void OnMove(AxisEventData eventData)
        {
            AccessEvent(e =>
            {
                e.onMove.Trigger(this, eventData);
            });
        }
    }
}
