using System.Collections.Generic;

namespace Assets.Src.SG.Server.DTO
{
    public class LoginDTO
    {
        public long playerID;
        public int scopeType;
        public string version;
        public long serverTime;
        public bool uncreated;
        public string scopePFMark;
    }

    public class GameDTO
    {
        public List<CapacityItemDTO> capacityItems;
    }

    /// <summary>
    /// The capacity that the supplier of this ID gives to the item of itemID.
    /// </summary>
    public class CapacityItemDTO
    {
        public long id;
        public int itemID;
        public long capacity;
    }

    public class AwardDTO
    {
        public int itemID;
        public long number;
    }

    public class AwardListDTO
    {
        public List<AwardDTO> awardList;
    }
}
