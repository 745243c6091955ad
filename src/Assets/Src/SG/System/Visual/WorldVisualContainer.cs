/*
 * A container variant in which every operation does nothing. Appear and Disappear return null, so
 * callers get no job to wait on.
 */
using FF.Worker;
using UnityEngine;

namespace Assets.Src.SG.System.Visual
{
    class WorldVisualContainer : AbstractVisualContainer
    {
        void Start()
        {
        }

        public override void AddChild(GameObject go)
        {
        }

        public override Yieldable Appear(AppearType type)
        {
            return null;
        }

        public override Yieldable Disappear()
        {
            return null;
        }

        public override void RemoveChild(GameObject go)
        {
        }

        public override void Dispose()
        {
        }

        public override void ToTop()
        {
        }
    }
}
