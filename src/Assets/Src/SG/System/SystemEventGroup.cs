using FF.Event;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// The view events carry the sender, the view code and the view ID.
    /// </summary>
    public class SystemEventGroup
    {
        public readonly Event onBootFinish = new Event();
        public readonly Event<object, string, int> onViewOpen = new Event<object, string, int>();
        public readonly Event<object, string, int> onViewOpened = new Event<object, string, int>();
        public readonly Event<object, string, int> onViewClose = new Event<object, string, int>();
        public readonly Event<object, string, int> onViewClosed = new Event<object, string, int>();
    }

    public class TimeTriggerEventGroup { }

    public class AuthEventGroup { }
}
