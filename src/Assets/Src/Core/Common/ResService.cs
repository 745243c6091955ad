using Assets.Src.Core.Framework;
using FF.Worker;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Src.Core.Common
{
    /// <summary>
    /// Loads the game's assets through Resources and takes them back when their user is done.
    /// </summary>
    public class ResService : Service
    {
        public ResGhost LoadText(string path, string name)
        {
            var asset = Resources.Load<TextAsset>(path);
            if (asset.IsNull()) this.Error("{0} not found at {1}", name, path);
            return new ResGhost(asset);
        }

        public void Back(Object asset)
        {
            Resources.UnloadAsset(asset);
        }

        IEnumerator<Yieldable> Service.Start()
        {
            yield break;
        }

        void Service.Stop()
        {
        }
    }

    /// <summary>
    /// A loaded asset to yield on; it is done once the asset is loaded.
    /// </summary>
    public class ResGhost : Yieldable
    {
        private readonly Object mAsset;

        public ResGhost(Object asset)
        {
            mAsset = asset;
            SetDone();
        }

        public TextAsset AsText()
        {
            return mAsset as TextAsset;
        }
    }
}
