/*
 * A UI container that parents GameObjects under itself and slides itself into view. It tells
 * children when they join or leave by broadcasting OnAddToUIContainer and OnRemoveFromUIContainer,
 * which UIVisualElement uses to cache its container. Start parks the container one rect height
 * below its anchor. Appear activates it and either places it at zero or tweens it up from
 * two-thirds of that height. Disappear moves it by a height and deactivates it. Dispose removes
 * every child before destroying the object.
 */
using DG.Tweening;
using FF.Common;
using FF.Worker;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Src.SG.System.Visual
{
    public class UIVisualContainer : AbstractVisualContainer
    {
        private CanvasGroup mCanvasGroup;

        /// <summary>
        /// Tracks added children so each GameObject is added or removed at most once; Dispose sets
        /// it to null.
        /// </summary>
        private HashSet<GameObject> mChildrenSet = new HashSet<GameObject>();

        private void Start()
        {
            RectTransform trans = gameObject.GetRectTrans();
            trans.anchoredPosition = new Vector2(0, -trans.rect.height);
            mCanvasGroup = GetComponent<CanvasGroup>();
        }

        public override void AddChild(GameObject go)
        {
            // HashSet.Add returns false for a duplicate, so a second AddChild for the same object
            // neither reparents it nor broadcasts again.
            if (!mChildrenSet.Add(go)) { return; }
            go.AddTo(gameObject);
            // The message reaches the child and all its descendants; DontRequireReceiver keeps
            // objects without a handler from raising errors.
            go.BroadcastMessage("OnAddToUIContainer", this, SendMessageOptions.DontRequireReceiver);
        }

        public override void RemoveChild(GameObject go)
        {
            if (mChildrenSet.Remove(go))
            {
                // The object has already left the set here, so any exception from the handlers or
                // RemoveSelf is swallowed and the child is still treated as removed.
                try
                {
                    go.BroadcastMessage("OnRemoveFromUIContainer", SendMessageOptions.DontRequireReceiver);
                    go.RemoveSelf();
                }
                catch (Exception)
                {
                }
            }
        }

        public override Yieldable Appear(AppearType type)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            // An unknown appear type returns null, with the container already activated.
            switch (type)
            {
                case AppearType.NONE:
                    return Appear_NONE().RunAsJob();
                case AppearType.SHIFT_IN_FROM_BOTTOM:
                    return Appear_SHIFT_IN_FROM_BOTTOM().RunAsJob();
                default:
                    return null;
            }
        }

        public override Yieldable Disappear()
        {
            RectTransform trans = gameObject.GetRectTrans();
            gameObject.Offset(new Vector3(0, -trans.rect.height, 0));
            gameObject.SetActive(false);
            return null;
        }

        public override void Dispose()
        {
            // Iterates a copy because RemoveChild removes from mChildrenSet, and changing a
            // HashSet while enumerating it throws.
            List<GameObject> copyChildren = new List<GameObject>(mChildrenSet);
            foreach (var item in copyChildren)
            {
                RemoveChild(item);
            }
            // Dispose must be the last call, since AddChild and RemoveChild both use this set.
            mChildrenSet = null;
            try
            {
                Destroy(gameObject);
            }
            catch (Exception)
            {
            }
        }

        private IEnumerator<Yieldable> Appear_SHIFT_IN_FROM_BOTTOM()
        {
            RectTransform trans = gameObject.GetRectTrans();
            // For a 900-high rect this starts at y = -600, then the anchored position tweens to
            // zero over 0.2 seconds with OutQuad easing.
            gameObject.MoveTo(new Vector3(0, -trans.rect.height / 3 * 2, 0));
            {
                Tweener t = trans.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutQuad);
                // Waiting on the tween makes the job returned by Appear end only when the slide
                // ends.
                yield return t.Wait();
            }
        }

        private IEnumerator<Yieldable> Appear_NONE()
        {
            gameObject.MoveTo(Vector3.zero);
            yield return null;
        }

        public override void ToTop()
        {
            gameObject.ToTop();
        }
    }
}
