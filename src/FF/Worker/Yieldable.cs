using System;

namespace FF.Worker
{
    /// <summary>
    /// Something a job can wait on: it is done once marked done, or once its check says so.
    /// </summary>
    public class Yieldable
    {
        private readonly Func<bool> mCheck;
        private volatile bool mDone;

        public Yieldable(Func<bool> check = null)
        {
            mCheck = check;
        }

        public bool IsDone
        {
            get { return mDone || (mCheck.IsNotNull() && mCheck()); }
        }

        protected internal void SetDone()
        {
            mDone = true;
        }
    }

    /// <summary>
    /// Yielded by Jobs.Transfer and Jobs.TransferEnd: the job moves to the named worker, or back.
    /// </summary>
    internal class Transfer : Yieldable
    {
        internal readonly string worker;

        internal Transfer(string worker)
        {
            this.worker = worker;
        }
    }

    public static class Jobs
    {
        public static Yieldable Transfer(string workerName)
        {
            return new Transfer(workerName);
        }

        public static Yieldable TransferEnd()
        {
            return new Transfer(null);
        }

        public static Yieldable Wait(Func<bool> done)
        {
            return new Yieldable(done);
        }
    }
}
