using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.System.Domain;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Src.SG.System
{
    /// <summary>
    /// The capacity suppliers of the game, by supplier ID.
    /// </summary>
    public class CapacityStore
    {
        public static readonly CapacityStore Ins = new CapacityStore();

        private readonly Dictionary<long, CapacitySupplier> mSuppliers = new Dictionary<long, CapacitySupplier>();

        public void AddSupplier(CapacitySupplier supplier)
        {
            mSuppliers[supplier.id] = supplier;
        }

        /// <summary>
        /// A known supplier takes the DTO's values; an unknown one is added.
        /// </summary>
        public void AddOrUpdateSupplier(CapacityItemDTO dto)
        {
            var supplier = mSuppliers.Get(dto.id);
            if (supplier.IsNull())
            {
                supplier = new CapacitySupplier { id = dto.id };
                AddSupplier(supplier);
            }
            supplier.itemID = dto.itemID;
            supplier.capacity = dto.capacity;
            Debug.Log("CapacityStore: supplier {0} gives item {1} capacity {2}".Formatx(dto.id, dto.itemID, dto.capacity));
        }

        /// <summary>
        /// The capacity that all suppliers give to the item.
        /// </summary>
        public long GetCapacity(int itemID)
        {
            long sum = 0;
            mSuppliers.Values.Stream().Filter((i) => i.itemID == itemID).ForEach((i) => sum += i.capacity);
            return sum;
        }
    }
}
