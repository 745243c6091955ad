/*
 * Base for UI components that need the UIVisualContainer above them, cached in mUIContainer. The
 * container sets and clears the cache through the messages it broadcasts, and Start and OnEnable
 * look it up with GetComponentInParent. The Access helpers run their callback only when the cached
 * or newly found container is non-null, active and enabled. Depending on the helper, the callback
 * gets the container, its current view or that view's UIEventAgent.
 */
using UnityEngine;

namespace Assets.Src.SG.System.Visual
{
    public class UIVisualElement : MonoBehaviour
    {
        protected UIVisualContainer mUIContainer;

        [SerializeField]
        private string elementName;

        protected virtual void Start()
        {
            TryGetUIContainer(out _);
        }

        protected virtual void OnEnable()
        {
            TryGetUIContainer(out _);
        }

        public string ElementName
        {
            get
            {
                // A blank serialized name falls back to the GameObject's name.
                return elementName.IsBlank() ? gameObject.name : elementName;
            }
            set
            {
                elementName = value;
            }
        }

        public object Data
        {
            get;
            set;
        }

        public T GetData<T>()
        {
            // Direct cast: a Data value of another type throws InvalidCastException, and null
            // throws when T is a value type.
            return (T)Data;
        }

        /// <summary>
        /// Called by name through the container's BroadcastMessage, so the name and single
        /// parameter must stay as they are.
        /// </summary>
        private void OnAddToUIContainer(UIVisualContainer c)
        {
            mUIContainer = c;
        }

        private void OnRemoveFromUIContainer()
        {
            mUIContainer = null;
        }

        private bool TryGetUIContainer(out UIVisualContainer c)
        {
            // A cached container that was destroyed or disabled fails this check, which triggers a
            // fresh lookup.
            if (CheckUIContainer())
            {
                c = mUIContainer;
                return true;
            }
            try
            {
                // The lookup result overwrites the cache even when it then fails the check.
                mUIContainer = GetComponentInParent<UIVisualContainer>();
                if (CheckUIContainer())
                {
                    c = mUIContainer;
                    return true;
                }
            }
            catch (global::System.Exception)
            {
            }
            c = null;
            return false;
        }

        protected void AccessEvent(global::System.Action<Core.Framework.UIEventAgent> action)
        {
            if (TryGetUIContainer(out UIVisualContainer container))
            {
                action.Invoke(container.CurrView.UIEventAgent);
            }
        }

        protected void AccessContainer(global::System.Action<UIVisualContainer> action)
        {
            if (TryGetUIContainer(out UIVisualContainer container))
            {
                action(container);
            }
        }

        protected void AccessView(global::System.Action<Core.Framework.View> action)
        {
            if (TryGetUIContainer(out UIVisualContainer container))
            {
                action(container.CurrView);
            }
        }

        protected bool CheckUIContainer()
        {
            return mUIContainer.IsNotNull() && mUIContainer.isActiveAndEnabled;
        }
    }
}
