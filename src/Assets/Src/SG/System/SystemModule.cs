/*
 * Registers the game's application-wide core through the framework's module hooks. DoPreConfig
 * builds an IOC module of shared singletons and values and hands it to LocalInject. The other
 * hooks list the event groups, the item model, the services and the single view code that the base
 * module wires up. The platform value and game version are read once from Unity's Application at
 * pre-config time, so anything injected with them sees fixed values.
 */
using Assets.Src.Core.Common;
using Assets.Src.Core.Framework;
using Assets.Src.Core.Framework.Net;
using Assets.Src.SG.System.Domain;
using Assets.Src.SG.M.MGameEntry.View;
using FF.IOC;
using FF.IOC.Binding;
using UnityEngine;

namespace Assets.Src.SG.System
{
    class SystemModule : BasicModule
    {
        public SystemModule() { }

        protected override void DoPreConfig()
        {
            // Starts at W, so any runtime platform not matched below (a WebGL player, for example)
            // still yields W; desktop editors and players set W explicitly, Android sets A and the
            // iPhone player sets I.
            GamePlatform gp = GamePlatform.W;
            if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                gp = GamePlatform.W;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                gp = GamePlatform.A;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                gp = GamePlatform.I;
            }
            var module = IOCModule.Create();
            module.Bind<EventHelper>().To<EventHelper>().AsSingleton().In(BindingScope.Application);
            module.Bind<GamePlatform>().ToObject(gp).In(BindingScope.Application);
            module.Bind<UnityValues>().To<UnityValues>().AsSingleton().In(BindingScope.Application);
            module.Bind<GamePaths>().To<GamePaths>().AsSingleton().In(BindingScope.Application);
            // Application.version is parsed by GameVer.ForString once here, and the resulting
            // object is what gets bound as the GameVer value.
            module.Bind<GameVer>().ToObject(GameVer.ForString(Application.version)).In(BindingScope.Application);
            module.Bind<GameResVer>().To<GameResVer>().AsSingleton().In(BindingScope.Application);
            // One NetCoder instance is bound under all three types, so code asking for the
            // encoder, the decoder or the coder gets the same object and state.
            var coder = new NetCoder();
            module.Bind<NetEncoder>().ToObject(coder);
            module.Bind<NetDecoder>().ToObject(coder);
            module.Bind<NetCoder>().ToObject(coder);
            module.Bind<CheckKeyCreater>().To<DefaultCheckKeyCreater>().AsSingleton();
            module.Bind<GameDTOHolder>().To<GameDTOHolder>().AsSingleton().In(BindingScope.Application);
            LocalInject.AddModule(module, true);
        }

        protected override void DoConfigEvent(EventGroupBindHelper helper)
        {
            helper.Bind<SystemEventGroup>();
            helper.Bind<TimeTriggerEventGroup>();
            helper.Bind<AuthEventGroup>();
        }

        protected override void DoConfigItemModel(ItemModelBindHelper helper)
        {
            helper.Bind<SGItemModel>();
        }

        protected override void DoConfigService(ServiceBindHelper helper)
        {
            helper.Bind<LoopService>();

            helper.Bind<ResPreprocessingService>();
            helper.Bind<ViewService>();
            helper.Bind<VisualService>();
            helper.Bind<ResUpdateService>();
            helper.Bind<LuaService>();

            helper.Bind<ABService>();
            helper.Bind<ResService>();
            helper.Bind<ItemService>();
            helper.Bind<LocalService>();
            helper.Bind<NetService>();
            helper.Bind<ServerService>();
            helper.Bind<ServerPushService>();
            helper.Bind<AudioService>();

            helper.Bind<AuthService>();
            helper.Bind<LoginService>();
            helper.Bind<NotificationService>();

            // Extra service types come from RemoteServiceOutline and are bound through the
            // non-generic Bind(Type) overload.
            foreach (var i in RemoteServiceOutline.GetRemoteServiceTypes())
            {
                helper.Bind(i);
            }

        }


        protected override void DoConfigView(ViewBindHelper helper)
        {
            // ViewService.OpenView resolves a per-view Injector by this same code string, and the
            // UI_POP type makes VisualService place its container under PopRoot.
            helper.BindViewCode("RES_UPDATE").To<ResUpdateView, ResUpdatePresenter>().ViewTypeTo(ViewType.UI_POP).ViewDataWith<ResUpdateViewData>();
        }
    }
}
