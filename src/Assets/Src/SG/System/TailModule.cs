/*
 * Binds SGViewFacade as an application-scoped singleton and adds that module to LocalInject in
 * DoPreConfig; its event, item-model, service and view hooks bind nothing, so the module
 * contributes only this one injectable.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.M.MGameEntry.View;
using FF.IOC.Binding;

namespace Assets.Src.SG.System
{
    class TailModule : BasicModule
    {
        public TailModule() { }

        protected override void DoConfigEvent(EventGroupBindHelper helper)
        {
        }

        protected override void DoConfigItemModel(ItemModelBindHelper helper)
        {
        }

        protected override void DoConfigService(ServiceBindHelper helper)
        {
        }

        protected override void DoConfigView(ViewBindHelper helper)
        {
        }

        protected override void DoPreConfig()
        {
            var module = IOCModule.Create();
            module.Bind<SGViewFacade>().To<SGViewFacade>().AsSingleton().In(BindingScope.Application);
            LocalInject.AddModule(module, true);
        }
    }
}
