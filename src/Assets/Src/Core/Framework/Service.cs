using FF.Worker;
using System.Collections.Generic;

namespace Assets.Src.Core.Framework
{
    /// <summary>
    /// A part of the game that the boot starts in the bound order and stops on reload.
    /// </summary>
    public interface Service
    {
        IEnumerator<Yieldable> Start();

        void Stop();
    }
}
