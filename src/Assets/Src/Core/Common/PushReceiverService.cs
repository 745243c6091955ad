/*
 * Gives services a base that forwards the Service start and stop to the subclass's DoStart and
 * DoStop. It also lets a subclass register typed push handlers with the injected
 * ServerPushService.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.System;
using FF.IOC.Injection;
using FF.Worker;
using System;
using System.Collections.Generic;

namespace Assets.Src.Core.Common
{
    /// <summary>
    /// A service that receives server pushes through the handlers it adds.
    /// </summary>
    public abstract class PushReceiverService : Service
    {
        [Inject(Required = false)]
        private ServerPushService mServerPushService;

        protected abstract IEnumerator<Yieldable> DoStart();

        protected abstract void DoStop();

        /// <summary>
        /// ServerPushService keys the handler by the class name of T, which must equal the push's
        /// Type. Handlers of one type are combined, so every receiver added for that type runs.
        /// </summary>
        protected void AddOnPush<T>(Action<T> handler)
        {
            mServerPushService.AddHandler(handler);
        }

        IEnumerator<Yieldable> Service.Start()
        {
            return DoStart();
        }

        void Service.Stop()
        {
            DoStop();
        }
    }
}
