using Assets.Src.Core.Framework;
using Assets.Src.SG.System.Visual;

namespace Assets.Src.SG.M.MGameEntry.View
{
    /// <summary>
    /// The resource update screen: it covers the views below it and slides in from the bottom.
    /// </summary>
    class ResUpdateView : Core.Framework.View
    {
        public override bool Barrier { get { return true; } }

        protected override AppearType AppearType { get { return AppearType.SHIFT_IN_FROM_BOTTOM; } }
    }

    class ResUpdatePresenter { }

    class ResUpdateViewData : ViewData { }
}
