/*
 * Tracks every open UI view and drives its asynchronous open and close. Views of one ViewType form
 * a linked list whose head in mViewHeadMap is the newest, with older views reached through
 * NextNode; mViewMap indexes open views by ID and mClosingViewMap holds those whose close job
 * still runs. OpenView builds or reuses a view, links it at the head and runs DoOpenView as a job.
 * CloseView moves it to the closing map and runs DoCloseView, which unlinks it and unloads or
 * recycles it. Barrier views pause older views on open and resume them on close.
 */
using Assets.Src.Core.Framework;
using FF.Common;
using FF.Event;
using FF.IOC;
using FF.IOC.Binding;
using FF.IOC.Injection;
using FF.Worker;
using System;
using System.Collections.Generic;
using UnityEngine;
using FF.Library;

namespace Assets.Src.SG.System
{
    class ViewService : Service
    {

        private const string VIEW_ID_GROUP_NAME = "VIEW";

        [Inject(false)]
        private Injector mInjector;

        [Inject(false)]
        private SystemEventGroup mSEG;

        /// <summary>
        /// Head node per ViewType: OpenView makes each new view the head, and DoCloseView promotes
        /// the next node when the head closes.
        /// </summary>
        private IDictionary<ViewType, SimpleLinkNode<View>> mViewHeadMap;
        private IDictionary<int, SimpleLinkNode<View>> mViewMap;
        private IDictionary<int, SimpleLinkNode<View>> mClosingViewMap;
        /// <summary>
        /// At most one kept-alive view per code; OpenView takes it back out instead of building a
        /// new one, and it keeps its old ID.
        /// </summary>
        private IDictionary<string, View> mRecycled;
        private HashSet<string> mDoNotUnloadCodes;

        /// <summary>
        /// Number of open or close transitions in flight for views with BlockInteractionOnInOut;
        /// the root raycaster is off while it is above zero.
        /// </summary>
        private int mWorkingCount;

        public ViewService() { }

        /// <summary>
        /// Each call is paired with ReduceWorkingCount at the end of DoOpenView or DoCloseView.
        /// Example: two blocking views opening together take the count to 1 then 2, so input stays
        /// blocked until both finish and it falls back to 0.
        /// </summary>
        private void AddWorkingCount()
        {
            if (mWorkingCount == 0)
            {
                SGGame.Ins.RootGraphicRaycaster.enabled = false;
            }
            ++mWorkingCount;
            this.Warn("11111 ---> {0}", mWorkingCount);
        }

        private void ReduceWorkingCount()
        {
            --mWorkingCount;
            if (mWorkingCount == 0)
            {
                SGGame.Ins.RootGraphicRaycaster.enabled = true;
            }
            this.Warn("22222 ---> {0}", mWorkingCount);
        }

        public bool CheckViewActive(int viewID)
        {
            return mViewMap.ContainsKey(viewID);
        }

        public int OpenView(string viewCode, params object[] args)
        {
            View view;
            if (mRecycled.ContainsKey(viewCode))
            {
                view = mRecycled[viewCode];
                mRecycled.Remove(viewCode);
            }
            else
            {
                // For a fresh view, a new ID and a child module on the Injector registered under
                // this view code supply VIEW_ID, the worker name, the injector itself and an empty
                // view data cache; the View is then resolved from it.
                int viewID = IDs.NewID(VIEW_ID_GROUP_NAME);
                var viewInjector = mInjector.GetObject<Injector>(viewCode);
                var viewModule = IOCModule.Create();
                viewModule.Bind<int>().NameTo("VIEW_ID").ToObject(viewID).In(BindingScope.Unit);
                viewModule.Bind<string>().NameTo("VIEW_WORKER_NAME").ToObject("MAIN").In(BindingScope.Unit);
                viewModule.Bind<Injector>().ToObject(viewInjector).In(BindingScope.Unit);
                viewModule.Bind<IDictionary<int, ViewData>>().NameTo("VIEW_DATA_CACHE").ToObject(new Dictionary<int, ViewData>()).In(BindingScope.Unit);
                viewInjector.AddModule(viewModule, true);
                view = viewInjector.GetObject<View>(null);
            }
            if (view.BlockInteractionOnInOut) AddWorkingCount();
            view.InitOrReset(args);
            var newNode = new SimpleLinkNode<View>(view);
            SimpleLinkNode<View> head;
            if (mViewHeadMap.TryGetValue(view.Type, out head))
            {
                newNode.Append(head);
            }
            mViewHeadMap[view.Type] = newNode;
            mViewMap[view.ID] = newNode;

            JobCenter.Ins.RunJob(DoOpenView(newNode, args));

            // The ID is returned before loading starts; callers that need the view ready can wait
            // with WaitViewState.
            return view.ID;
        }

        private IEnumerator<Yieldable> DoOpenView(SimpleLinkNode<View> node, object[] args)
        {
            mSEG.onViewOpen.Trigger(this, node.Value.Code, node.Value.ID);

            yield return node.Value.Load(args);
            yield return node.Value.Enter(args);
            // Once the barrier view has entered, each older entered view of the same type is
            // paused, or closed if it has ExitOnPause; views already paused are skipped.
            if (node.Value.Barrier && node.CountFromHere > 1)
            {
                node.NextNode.ForEachValue((view) =>
                {
                    if (view.State == ViewState.ENTRYED)
                    {
                        PauseView(view);
                    }
                });
            }
            yield return null;
            if (node.Value.BlockInteractionOnInOut) ReduceWorkingCount();
            mSEG.onViewOpened.Trigger(this, node.Value.Code, node.Value.ID);
        }

        public void CloseView(int viewID)
        {
            SimpleLinkNode<View> node;
            // Unknown or already closing IDs are ignored, because the entry leaves mViewMap here
            // before the job starts, so a second call cannot start a second close.
            if (!mViewMap.TryGetValue(viewID, out node)) return;
            if (node.Value.BlockInteractionOnInOut) AddWorkingCount();
            mViewMap.Remove(viewID);
            mClosingViewMap.Add(viewID, node);
            DoCloseView(node).RunAsJob();
        }

        public bool CloseView(string viewCode)
        {
            // When several open views share the code, only the first match in dictionary order is
            // closed; the return value tells whether any was found.
            var node = mViewMap.Values.Stream().Filter((i) => i.Value.Code == viewCode).GetFirst();
            if (node.HasValue)
            {
                CloseView(node.Value.Value.ID);
            }
            return node.HasValue;
        }

        public IEnumerator<Yieldable> WaitViewState(int viewID, ViewState state)
        {
            SimpleLinkNode<View> node;
            if (mViewMap.TryGetValue(viewID, out node))
            {
                while (node.Value.State != state)
                {
                    yield return null;
                }
            }
        }

        public Yieldable CloseAllView()
        {
            return DoCloseAllView().RunAsJob();
        }

        private IEnumerator<Yieldable> DoCloseAllView()
        {
            // Keys are copied first because CloseView removes entries from mViewMap during the
            // loop; views close from the highest ID down.
            new List<int>(mViewMap.Keys).Stream()
                .Sort((a, b) => b - a)
                .ForEach((i) => CloseView(i));

            yield return Jobs.Wait(() => { return
                mViewMap.IsBlank() &&  mClosingViewMap.IsBlank();
            });

            if (mRecycled.IsNotBlank())
            {
                mRecycled.Values.Stream().ForEach((i) => i.Unload());
                mRecycled.Clear();
            }

        }

        private IEnumerator<Yieldable> DoCloseView(SimpleLinkNode<View> node)
        {
            mSEG.onViewClose.Trigger(this, node.Value.Code, node.Value.ID);
            // Only an entered barrier with older views resumes anything: walking down the list,
            // paused views are continued up to and including the next barrier. Example: closing B2
            // over [V1 paused, B0 paused, V paused] continues V1 and B0 and stops there, leaving V
            // paused under B0.
            if (node.Value.State == ViewState.ENTRYED && node.Value.Barrier && node.CountFromHere > 1)
            {
                for (var next = node.NextNode; next.IsNotNull(); next = next.NextNode)
                {
                    if (next.Value.State == ViewState.PAUSE)
                    {
                        next.Value.Continue();
                    }
                    if (next.Value.Barrier) break;
                }
            }
            yield return node.Value.Exit();
            yield return null;
            string viewCode = node.Value.Code;
            // The view is kept only when its code is in mDoNotUnloadCodes and no view of that code
            // is already recycled; otherwise it is unloaded.
            if (mDoNotUnloadCodes.Contains(viewCode) && !mRecycled.ContainsKey(viewCode))
            {
                mRecycled[viewCode] = node.Value;
            }
            else
            {
                node.Value.Unload();
            }
            if (node.Value.BlockInteractionOnInOut) ReduceWorkingCount();
            // A closing head hands the head slot to its next node, or the type entry is dropped
            // when it was alone; NextNode is read before Remove unlinks it.
            if (node.IsFirstNode)
            {
                if (node.CountFromHere > 1)
                {
                    var next = node.NextNode;
                    node.Remove();
                    mViewHeadMap[node.Value.Type] = next;
                }
                else
                {
                    mViewHeadMap.Remove(node.Value.Type);
                }
            }
            else
            {
                node.Remove();
            }
            mClosingViewMap.Remove(node.Value.ID);
            mSEG.onViewClosed.Trigger(this, node.Value.Code, node.Value.ID);
            node.Dispose();
        }

        private void PauseView(View view)
        {
            // Views flagged ExitOnPause are fully closed through CloseView, which starts their own
            // close job, instead of being paused.
            if (view.ExitOnPause)
            {
                CloseView(view.ID);
            }
            else
            {
                view.Pause();
            }
        }

        #region impl
        /// <summary>
        /// All maps are created here, so no other method may run before the service has started.
        /// </summary>
        IEnumerator<Yieldable> Service.Start()
        {
            mViewMap = new Dictionary<int, SimpleLinkNode<View>>();
            mViewHeadMap = new Dictionary<ViewType, SimpleLinkNode<View>>();
            mClosingViewMap = new Dictionary<int, SimpleLinkNode<View>>();
            mRecycled = new Dictionary<string, View>();
            mDoNotUnloadCodes = new HashSet<string>();

            yield return null;
        }

        void Service.Stop()
        {
            // Open views are unloaded only during a restart, each in its own try so that one
            // failure does not stop the rest; recycled views are unloaded in every case.
            if (SGGame.Ins.Restarting)
            {
                foreach (var v in mViewMap.Values)
                {
                    try
                    {
                        v.Value.Unload();
                    }
                    catch { }
                }
            }
            mViewMap.Clear();
            mViewHeadMap.Clear();
            mClosingViewMap.Clear();
            mRecycled.Values.Stream().ForEach((i) => i.Unload());
            mRecycled.Clear();
        }
        #endregion



    }
}
