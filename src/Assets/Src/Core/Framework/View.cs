/*
 * Defines the view framework: the layer and lifecycle enums, the container contract, the pointer
 * events and the View base class. A View receives its ID, code, layer type and VisualService by
 * injection. It asks that service for a container of its layer on Load, appears on Enter,
 * disappears on Exit and disposes the container on Unload, setting State at each step. Subclasses
 * change its behaviour through Barrier, ExitOnPause, BlockInteractionOnInOut and AppearType.
 */
using Assets.Src.SG.System;
using Assets.Src.SG.System.Visual;
using FF.Event;
using FF.IOC.Injection;
using FF.Worker;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Assets.Src.Core.Framework
{
    public enum ViewType { UI_WORLD, UI_CONTENT, UI_CONTENT_UP, UI_POP, UI_GUIDE, UI_INFO }

    public enum ViewState { NONE, LOADED, ENTRYED, PAUSE, EXITED, UNLOADED }

    public class ViewData { }

    public interface VisualContainer : IDisposable
    {
        Yieldable Appear(AppearType type);

        Yieldable Disappear();
    }

    /// <summary>
    /// The pointer events that the UI elements of a view's container raise.
    /// </summary>
    public class UIEventAgent
    {
        public readonly Event<object, PointerEventData> onDown = new Event<object, PointerEventData>();
        public readonly Event<object, PointerEventData> onUp = new Event<object, PointerEventData>();
        public readonly Event<object, PointerEventData> onClick = new Event<object, PointerEventData>();
        public readonly Event<object, PointerEventData> onScroll = new Event<object, PointerEventData>();
        public readonly Event<object, AxisEventData> onMove = new Event<object, AxisEventData>();
    }

    /// <summary>
    /// A screen of the game, built by its view code's injector: Load takes a container of its layer,
    /// Enter makes it appear, Exit makes it disappear and Unload disposes it.
    /// </summary>
    public class View
    {
        [Inject(Name = "VIEW_ID")]
        private int mID;
        [Inject(Name = "VIEW_CODE")]
        private string mCode;
        [Inject]
        private ViewType mType;
        [Inject]
        private VisualService mVisualService;

        private VisualContainer mContainer;
        private readonly UIEventAgent mUIEventAgent = new UIEventAgent();

        public int ID { get { return mID; } }

        public string Code { get { return mCode; } }

        public ViewType Type { get { return mType; } }

        public ViewState State { get; private set; }

        public UIEventAgent UIEventAgent { get { return mUIEventAgent; } }

        /// <summary>
        /// A barrier pauses the entered views below it in its layer while it is open.
        /// </summary>
        public virtual bool Barrier { get { return false; } }

        public virtual bool ExitOnPause { get { return false; } }

        public virtual bool BlockInteractionOnInOut { get { return true; } }

        protected virtual AppearType AppearType { get { return AppearType.NONE; } }

        public virtual void InitOrReset(object[] args)
        {
            // Only State is reset; the container and the injected values stay as they are.
            State = ViewState.NONE;
        }

        public Yieldable Load(object[] args)
        {
            // A second Load without an Unload in between keeps the existing container, because
            // only Unload clears it.
            if (mContainer.IsNull()) mContainer = mVisualService.ApplyContainer(mType, this);
            State = ViewState.LOADED;
            // Loading has nothing to wait on, so it returns no Yieldable.
            return null;
        }

        public Yieldable Enter(object[] args)
        {
            // Entering runs as a job, so State becomes ENTRYED only after the container's appear
            // has finished; callers can wait on the returned Yieldable.
            return DoEnter().RunAsJob();
        }

        private IEnumerator<Yieldable> DoEnter()
        {
            yield return mContainer.Appear(AppearType);
            State = ViewState.ENTRYED;
        }

        public Yieldable Exit()
        {
            // Unlike Enter, State changes before the disappear starts, not after it ends.
            State = ViewState.EXITED;
            return mContainer.Disappear();
        }

        public void Pause()
        {
            State = ViewState.PAUSE;
        }

        public void Continue()
        {
            State = ViewState.ENTRYED;
        }

        public void Unload()
        {
            if (mContainer.IsNotNull()) mContainer.Dispose();
            mContainer = null;
            State = ViewState.UNLOADED;
        }
    }
}
