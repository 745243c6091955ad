using System;
using System.Collections.Generic;
using System.Threading;

namespace FF.Worker
{
    /// <summary>
    /// A running IEnumerator of Yieldables; it is itself done when the enumerator ends or throws.
    /// </summary>
    internal class Job : Yieldable
    {
        private readonly IEnumerator<Yieldable> mRoutine;
        private readonly Stack<WorkerDriver> mFrom = new Stack<WorkerDriver>();
        private Yieldable mWait;

        internal Job(IEnumerator<Yieldable> routine)
        {
            mRoutine = routine;
        }

        /// <summary>
        /// Runs the job to its next yield on the given worker; false when it left that worker.
        /// </summary>
        internal bool Step(WorkerDriver worker)
        {
            if (mWait.IsNotNull() && !mWait.IsDone) return true;
            mWait = null;
            try
            {
                if (!mRoutine.MoveNext())
                {
                    SetDone();
                    return false;
                }
            }
            catch (Exception e)
            {
                this.Error("Job failed on {0}: {1}", worker.Name, e);
                SetDone();
                return false;
            }
            var transfer = mRoutine.Current as Transfer;
            if (transfer.IsNull())
            {
                mWait = mRoutine.Current;
                return true;
            }
            WorkerDriver target;
            if (transfer.worker.IsNull())
            {
                target = mFrom.Pop();
            }
            else
            {
                mFrom.Push(worker);
                target = JobCenter.Ins.GetWorker(transfer.worker);
            }
            target.Add(this);
            return false;
        }
    }

    /// <summary>
    /// A worker that steps its jobs once a tick.
    /// </summary>
    public abstract class WorkerDriver
    {
        private readonly List<Job> mJobs = new List<Job>();

        protected WorkerDriver(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        internal abstract void Start();

        internal abstract void Stop();

        protected abstract bool OnOwnThread();

        internal void Add(Job job)
        {
            lock (mJobs) mJobs.Add(job);
        }

        /// <summary>
        /// On the worker's own thread a new job runs to its first yield at once.
        /// </summary>
        internal void Run(Job job)
        {
            if (!OnOwnThread() || job.Step(this)) Add(job);
        }

        protected void Tick()
        {
            Job[] jobs;
            lock (mJobs) jobs = mJobs.ToArray();
            foreach (var job in jobs)
            {
                if (!job.Step(this))
                {
                    lock (mJobs) mJobs.Remove(job);
                }
            }
        }
    }

    public class JobCenter
    {
        public static readonly JobCenter Ins = new JobCenter();

        private readonly Dictionary<string, WorkerDriver> mWorkers = new Dictionary<string, WorkerDriver>();
        private WorkerDriver mMain;

        /// <summary>
        /// The first driver is the main worker that RunJob puts new jobs on; earlier drivers stop.
        /// </summary>
        public void Init(params WorkerDriver[] drivers)
        {
            foreach (var d in mWorkers.Values) d.Stop();
            mWorkers.Clear();
            foreach (var d in drivers)
            {
                mWorkers[d.Name] = d;
                d.Start();
            }
            mMain = drivers[0];
        }

        public Yieldable RunJob(IEnumerator<Yieldable> routine)
        {
            var job = new Job(routine);
            mMain.Run(job);
            return job;
        }

        internal WorkerDriver GetWorker(string name)
        {
            return mWorkers[name];
        }
    }

    /// <summary>
    /// Ticks its jobs on a thread of its own, every intervalMs milliseconds.
    /// </summary>
    public class ThreadWorkerDriver : WorkerDriver
    {
        private readonly int mInterval;
        private Thread mThread;
        private volatile bool mRunning;

        public ThreadWorkerDriver(string name, int intervalMs) : base(name)
        {
            mInterval = intervalMs;
        }

        internal override void Start()
        {
            mRunning = true;
            mThread = new Thread(() =>
            {
                while (mRunning)
                {
                    Tick();
                    Thread.Sleep(mInterval);
                }
            }) { IsBackground = true, Name = Name };
            mThread.Start();
        }

        internal override void Stop()
        {
            mRunning = false;
        }

        protected override bool OnOwnThread()
        {
            return Thread.CurrentThread == mThread;
        }
    }

    public static class CommonExtensions
    {
        public static Yieldable RunAsJob(this IEnumerator<Yieldable> routine)
        {
            return JobCenter.Ins.RunJob(routine);
        }

        public static Yieldable Wait(this DG.Tweening.Tween tween)
        {
            return new Yieldable(() => !tween.IsActive());
        }
    }
}
