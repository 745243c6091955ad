/*
 * Drives jobs on Unity's main thread. One persistent UnityUpdater GameObject calls its registered
 * actions from Update, and UnityWorkerDriver adds its Tick there on Start and removes it on Stop.
 * A driver counts as being on its own thread when the current managed thread ID equals the one it
 * was given.
 */
using FF.Worker;
using System;
using System.Threading;
using UnityEngine;

namespace FF.Unity.Worker
{
    /// <summary>
    /// Calls the registered actions once a frame, from its own GameObject.
    /// </summary>
    public class UnityUpdater : MonoBehaviour
    {
        private static UnityUpdater mIns;
        private Action mOnUpdate;

        public static UnityUpdater Ins
        {
            get
            {
                // !mIns uses Unity's null check, so an updater that was destroyed is created again
                // on the next access.
                if (!mIns)
                {
                    var go = new GameObject("UnityUpdater");
                    // The updater survives scene loads, so ticking goes on across them.
                    DontDestroyOnLoad(go);
                    mIns = go.AddComponent<UnityUpdater>();
                }
                return mIns;
            }
        }

        public void AddOnUpdate(Action action)
        {
            mOnUpdate += action;
        }

        public void RemoveOnUpdate(Action action)
        {
            // Removing an action that was never added changes nothing.
            mOnUpdate -= action;
        }

        private void Update()
        {
            if (mOnUpdate.IsNotNull()) mOnUpdate();
        }
    }

    /// <summary>
    /// The worker of Unity's main thread, ticked each frame by UnityUpdater.
    /// </summary>
    public class UnityWorkerDriver : WorkerDriver
    {
        private readonly int mThreadID;

        public UnityWorkerDriver(string name, int threadID) : base(name)
        {
            mThreadID = threadID;
        }

        internal override void Start()
        {
            UnityUpdater.Ins.AddOnUpdate(Tick);
        }

        internal override void Stop()
        {
            UnityUpdater.Ins.RemoveOnUpdate(Tick);
        }

        protected override bool OnOwnThread()
        {
            return Thread.CurrentThread.ManagedThreadId == mThreadID;
        }
    }
}
