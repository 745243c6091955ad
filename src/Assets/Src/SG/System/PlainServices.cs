/*
 * Holds seven services whose Start ends at once and whose Stop does nothing. It also holds an
 * empty list of remote service types and GameDTOHolder, which keeps the game data fetched at
 * login.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.Server.DTO;
using FF.Worker;
using System;
using System.Collections.Generic;

namespace Assets.Src.SG.System
{
    class LoopService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    class ResPreprocessingService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    class ResUpdateService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    class LuaService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    class ABService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    class AuthService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    class NotificationService : Service { IEnumerator<Yieldable> Service.Start() { yield break; } void Service.Stop() { } }

    static class RemoteServiceOutline
    {
        /// <summary>
        /// This part of the game has no remote services.
        /// </summary>
        public static Type[] GetRemoteServiceTypes()
        {
            // The array is empty, so a caller that loops over it does nothing.
            return new Type[0];
        }
    }

    /// <summary>
    /// Holds the GameDTO that the login fetches during the boot.
    /// </summary>
    public class GameDTOHolder
    {
        /// <summary>
        /// The value is null until LoginService's "game" request has its reply, and LoginService
        /// sets it from that reply's callback.
        /// </summary>
        public GameDTO GameDTO { get; set; }
    }

    class SGViewFacade { }
}
