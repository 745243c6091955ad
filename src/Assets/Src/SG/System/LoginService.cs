/*
 * Logs in when the service starts and then fetches the game data, in that order. Each request job
 * runs to completion before the next one begins, so LoginInfo is set before it is logged and
 * GameDTOHolder is filled before Start ends.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.Server.DTO;
using FF.IOC.Injection;
using FF.Worker;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// Logs in during the boot, then fetches the GameDTO into GameDTOHolder.
    /// </summary>
    class LoginService : Service
    {
        [Inject(false)]
        private ServerService mServerService;
        [Inject(false)]
        private GameDTOHolder mGameDTOHolder;

        public LoginInfo LoginInfo { get; private set; }

        IEnumerator<Yieldable> Service.Start()
        {
            // The data argument is null, which NetCoder encodes as {}.
            yield return mServerService.Request<LoginDTO>("login", null, (dto) => LoginInfo = new LoginInfo(dto)).RunAsJob();
            Debug.Log("LoginService: player {0} logged in, version {1}".Formatx(LoginInfo.playerID, LoginInfo.version));
            yield return mServerService.Request<GameDTO>("game", null, (dto) => mGameDTOHolder.GameDTO = dto).RunAsJob();
        }

        void Service.Stop()
        {
        }
    }
}
