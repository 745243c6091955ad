/*
 * At start, loads the "config/values" text, parses it as properties and initializes the Local
 * singleton with ZH_CN. InitProperties runs as its own job while Start returns immediately; Stop
 * does nothing.
 */
using Assets.Src.Core.Common;
using Assets.Src.Core.Framework;
using FF.IOC.Injection;
using FF.Worker;
using System.Collections.Generic;

namespace Assets.Src.SG.System {
    internal class LocalService : Core.Framework.Service {
        [Inject(Required = false)]
        private ResService mResService;

        private IEnumerator<Yieldable> InitProperties() {
            ResGhost ghost = mResService.LoadText("config/values", "values");
            yield return ghost;
            var valuesText = ghost.AsText();
            string valuesStr = valuesText.text;
            // The asset is given back right after its text is copied out, before parsing.
            mResService.Back(valuesText);

            Properties prop = new Properties();
            yield return Jobs.Transfer("ASSISTANT");
            prop.SetPropertiesText(valuesStr);

            Local.Ins.Init(LocalType.ZH_CN, prop);

            yield return Jobs.TransferEnd();
        }

        IEnumerator<Yieldable> Core.Framework.Service.Start() {
            CommonExtensions.RunAsJob(InitProperties());
            yield break;
        }

        void Core.Framework.Service.Stop() {
        }
    }
}
