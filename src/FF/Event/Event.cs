/*
 * Provides multicast events taking zero to three arguments. Handlers are combined into one
 * delegate, and Trigger calls each in turn, doing nothing when none was added. An exception in one
 * handler stops the handlers after it.
 */
using System;

namespace FF.Event
{
    /// <summary>
    /// Handlers run in the order added; in the typed events the first argument is the sender.
    /// </summary>
    public class Event
    {
        private Action mHandlers;

        /// <summary>
        /// Adding the same handler twice makes it run twice on each Trigger.
        /// </summary>
        public void AddHandler(Action handler) { mHandlers += handler; }

        public void Trigger() { if (mHandlers.IsNotNull()) mHandlers(); }
    }

    public class Event<T1>
    {
        private Action<T1> mHandlers;

        public void AddHandler(Action<T1> handler) { mHandlers += handler; }

        public void Trigger(T1 a1) { if (mHandlers.IsNotNull()) mHandlers(a1); }
    }

    public class Event<T1, T2>
    {
        private Action<T1, T2> mHandlers;

        public void AddHandler(Action<T1, T2> handler) { mHandlers += handler; }

        public void Trigger(T1 a1, T2 a2) { if (mHandlers.IsNotNull()) mHandlers(a1, a2); }
    }

    public class Event<T1, T2, T3>
    {
        private Action<T1, T2, T3> mHandlers;

        public void AddHandler(Action<T1, T2, T3> handler) { mHandlers += handler; }

        public void Trigger(T1 a1, T2 a2, T3 a3) { if (mHandlers.IsNotNull()) mHandlers(a1, a2, a3); }
    }
}
