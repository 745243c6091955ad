/*
 * Immutable snapshot of a login DTO, copying each field and converting the numeric scope type to
 * SGScopeType.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.Server.Enum;
using FF.Event;
using FF.IOC.Injection;
using Assets.Src.Core.Common;
using Assets.Src.SG.M;
using FF.Worker;

namespace Assets.Src.SG.System {
    public class LoginInfo {
        public readonly long playerID;
        public readonly SGScopeType scopeType;
        public readonly string version;
        public readonly long serverTime;
        public readonly bool uncreated;
        public readonly string scopePFMark;
        public LoginInfo(LoginDTO dto) {
            this.playerID = dto.playerID;
            // A plain enum cast does not check its value, so an undefined scope number still
            // produces an SGScopeType without throwing.
            this.scopeType = (SGScopeType)dto.scopeType;
            this.version = dto.version;
            this.serverTime = dto.serverTime;
            this.uncreated = dto.uncreated;
            this.scopePFMark = dto.scopePFMark;
        }
    }
}
