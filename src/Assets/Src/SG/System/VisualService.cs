/*
 * Places each view's UI under a layer root chosen by its ViewType. Start looks up the root
 * GameObjects by name once. ApplyContainer then creates a full-size UI object under the matching
 * root, adds a CanvasGroup and a UIVisualContainer, and records the view on the container before
 * returning it. UI_WORLD views are rejected with NotSupportedException.
 */
using Assets.Src.Core.Framework;
using FF.Common;
using FF.Worker;
using System;
using System.Collections.Generic;
using Assets.Src.SG.System.Visual;
using UnityEngine;
using FF.Library;

namespace Assets.Src.SG.System
{
    class VisualService : Service
    {
        private GameObject mWorldRoot;
        private GameObject mContentRoot;
        private GameObject mContentUpRoot;
        private GameObject mPopRoot;
        private GameObject mGuideRoot;
        private GameObject mInfoRoot;

        public VisualService() { }

        public VisualContainer ApplyContainer(ViewType viewType, View view)
        {
            AbstractVisualContainer result = null;

            string containerName = CreateContainerName(viewType, view);
            if (viewType != ViewType.UI_WORLD)
            {
                GameObject parent = null;
                // A type without a case here leaves parent null before CreateUIContainer is
                // called.
                switch (viewType)
                {
                    case ViewType.UI_CONTENT:
                        parent = mContentRoot;
                        break;
                    case ViewType.UI_CONTENT_UP:
                        parent = mContentUpRoot;
                        break;
                    case ViewType.UI_POP:
                        parent = mPopRoot;
                        break;
                    case ViewType.UI_GUIDE:
                        parent = mGuideRoot;
                        break;
                    case ViewType.UI_INFO:
                        parent = mInfoRoot;
                        break;
                }
                result = CreateUIContainer(parent, view, containerName);
            }
            else
            {
                throw new NotSupportedException(string.Empty);
            }
            result.CurrView = view;
            return result;
        }

        private UIVisualContainer CreateUIContainer(GameObject parent, View view, string name)
        {
            var go = VisualUtils.NewUIObj(name).AddTo(parent, true).ToTop();
            var rt = go.GetComponent<RectTransform>();
            // Anchors spanning 0 to 1 with a zero sizeDelta make the container fill its parent
            // root exactly.
            rt.anchorMax = Vector2.one;
            rt.anchorMin = Vector2.zero;
            rt.sizeDelta = Vector2.zero;
            go.AddComponent<CanvasGroup>();
            return go.AddComponent<UIVisualContainer>();
        }

        private string CreateContainerName(ViewType viewType, View view)
        {
            // The last part comes from IDs.NewID on each call. Example: a pop-up view with code
            // RES_UPDATE and ID 7 could get the name UI_POP-RES_UPDATE-7-12.
            return "{0}-{1}-{2}-{3}".Formatx(viewType.ToString(), view.Code, view.ID.ToString(), IDs.NewID("VisualService"));
        }

        #region impl

        IEnumerator<Yieldable> Service.Start()
        {
            // GameObject.Find returns only active objects, so each root must exist and be active
            // when the service starts, or its field stays null.
            mWorldRoot = GameObject.Find("WorldRoot");
            mContentRoot = GameObject.Find("ContentRoot");
            mContentUpRoot = GameObject.Find("ContentUpRoot");
            mPopRoot = GameObject.Find("PopRoot");
            mGuideRoot = GameObject.Find("GuideRoot");
            mInfoRoot = GameObject.Find("InfoRoot");
            yield return null;
        }

        void Service.Stop()
        {

        }
        #endregion
    }
}
