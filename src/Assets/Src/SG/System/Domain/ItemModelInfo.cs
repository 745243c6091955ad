using System.Collections.Generic;

namespace Assets.Src.SG.System.Domain
{
    /// <summary>
    /// A catalogue entry: the model's JSON is Length bytes at Offset in config/itemmodels, built
    /// with the model class bound under ModelName.
    /// </summary>
    public class ItemModelInfo
    {
        public int ItemID;
        public string Alias;
        public SGItemType ItemType;
        public string ModelName;
        public int Offset;
        public int Length;
    }

    public class ItemModelList
    {
        public List<ItemModelInfo> ModelInfoList;
    }

    public enum SGItemType { RESOURCE = 1, BUILDING = 2 }

    public static class SGItemTypes
    {
        /// <summary>
        /// The type is the ten-thousands of the item ID: 10001 is a RESOURCE, 20001 a BUILDING.
        /// </summary>
        public static SGItemType ForItemID(int itemID)
        {
            return (SGItemType)(itemID / 10000);
        }
    }
}
