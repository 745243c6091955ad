/*
 * Models the item catalogue and what actions do with items. SGItemModel is filled from serialized
 * fields and looks up the plan for an action in its ActionPlanModels. A plan lists DemandModels,
 * which turn a target item into the item supplied, and AwardModels, which give an award's count.
 * DemandResult and ActionResult carry the outcome of an action. DynamicAward reads its count from
 * its AwardModel on every access instead of storing it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Src.SG.System.Domain
{
    public interface ItemModel
    {
        int ItemID { get; }

        string Alias { get; }

        CapacitySupplier CapacitySupplier { get; }

        ActionPlanModel GetActionPlan(LocalAction action);
    }

    /// <summary>
    /// The item model of the catalogue, filled from its JSON.
    /// </summary>
    public class SGItemModel : ItemModel
    {
        /// <summary>
        /// Unity's JsonUtility fills these private fields because they are marked SerializeField,
        /// and it matches them by these exact names, so renaming one leaves it unfilled.
        /// </summary>
        [SerializeField]
        private int itemID;
        [SerializeField]
        private string alias;
        [SerializeField]
        private CapacitySupplier capacitySupplier;
        [SerializeField]
        private List<ActionPlanModel> actionPlans;

        public int ItemID { get { return itemID; } }

        public string Alias { get { return alias; } }

        public CapacitySupplier CapacitySupplier { get { return capacitySupplier; } }

        /// <summary>
        /// The plan of the action, or null when the item has none.
        /// </summary>
        public ActionPlanModel GetActionPlan(LocalAction action)
        {
            // Plans are searched in list order, so if two plans share one action the first one
            // wins.
            var plan = actionPlans.Stream().Filter((i) => i.Action == action).GetFirst();
            return plan.HasValue ? plan.Value : null;
        }
    }

    public class CapacitySupplier
    {
        public long id;
        public int itemID;
        /// <summary>
        /// Capacity is a long, and CapacityStore sums capacities in a long as well.
        /// </summary>
        public long capacity;
    }

    /// <summary>
    /// Explicit values starting at 1; a plan's Action is compared against these.
    /// </summary>
    public enum LocalAction { BUILD = 1, PRODUCE = 2 }

    public class ActionPlanModel
    {
        public LocalAction Action;
        public List<DemandModel> Demands;
        public List<AwardModel> Awards;
    }

    /// <summary>
    /// What an action takes: the assigned item that a provider supplies, or else a new item of ItemID.
    /// </summary>
    public class DemandModel
    {
        /// <summary>
        /// When this is true, SupplyItem ignores ItemID and Number and returns the target.
        /// </summary>
        public bool AssignedItem;
        public int ItemID;
        public string Alias;
        public long Number;

        public Item SupplyItem(Item target, ItemCore self, IDictionary<string, object> extParams)
        {
            // An assigned demand returns the target unchanged; otherwise a new Item is made, for
            // example ItemID 10001 with Number 5 gives an item of 10001 with a count of 5.
            return AssignedItem ? target : new Item(ItemID, Number);
        }
    }

    public class AwardModel
    {
        public int ItemID;
        public string Alias;
        public long Number;

        public long CountNumber(ItemCore self, IDictionary<string, object> extParams)
        {
            // The count is the fixed Number, whatever self and extParams hold.
            return Number;
        }
    }

    public class ItemCore
    {
        public readonly int ItemID;

        public ItemCore(int itemID)
        {
            ItemID = itemID;
        }
    }

    public class Item : ItemCore
    {
        public readonly long Number;

        public Item(int itemID, long number) : base(itemID)
        {
            Number = number;
        }
    }

    /// <summary>
    /// Supplies the items of one item type that actions demand; handed in through RegisterItemProvider.
    /// </summary>
    public interface ItemProvider
    {
        Item GetSingleItem(int itemID);
    }

    public class DemandResult
    {
        public readonly ItemCore Self;
        public readonly Item Target;
        public readonly ItemModel TargetModel;
        public readonly DemandModel Demand;
        public readonly IDictionary<string, object> ExtParams;

        public DemandResult(ItemCore self, Item target, ItemModel targetModel, DemandModel demand, IDictionary<string, object> extParams)
        {
            Self = self;
            Target = target;
            TargetModel = targetModel;
            Demand = demand;
            ExtParams = extParams;
        }
    }

    public class ActionResult
    {
        public readonly LocalAction Action;
        public readonly List<DemandResult> Demands;
        public readonly List<Award> Awards;

        public ActionResult(LocalAction action, List<DemandResult> demands, List<Award> awards)
        {
            Action = action;
            Demands = demands;
            Awards = awards;
        }
    }

    public class Award
    {
        private readonly long mCount;

        public Award(ItemModel model, long count)
        {
            Model = model;
            mCount = count;
        }

        public ItemModel Model { get; private set; }

        /// <summary>
        /// Count is virtual so that DynamicAward can work it out when it is read; Award itself
        /// returns the count passed to its constructor.
        /// </summary>
        public virtual long Count { get { return mCount; } }
    }

    /// <summary>
    /// An award whose count is worked out from its model each time it is read.
    /// </summary>
    public class DynamicAward : Award
    {
        private readonly ItemCore mSelf;
        private readonly AwardModel mAwardModel;
        private readonly IDictionary<string, object> mExtParams;

        /// <summary>
        /// The base count is 0 because Count is overridden and reads the AwardModel instead.
        /// </summary>
        public DynamicAward(ItemModel model, ItemCore self, AwardModel awardModel, IDictionary<string, object> extParams) : base(model, 0)
        {
            mSelf = self;
            mAwardModel = awardModel;
            mExtParams = extParams;
        }

        /// <summary>
        /// Count is worked out again on each read, so a change to the AwardModel's Number shows in
        /// the next read.
        /// </summary>
        public override long Count { get { return mAwardModel.CountNumber(mSelf, mExtParams); } }
    }
}
