/*
 * Loads item configuration at startup and turns it into item models on demand. DoInit parses an
 * index of item infos (ID, alias, type, model name and a byte range) and keeps the raw item-models
 * text as bytes. GetItemModel returns a cached model, or builds one from that byte range with
 * InfoToModel, caches it and registers its capacity supplier. TryToDoAction resolves an action
 * plan's demands through providers registered per item type and turns its awards into an
 * ActionResult. Once boot finishes, capacity items from the game DTO and later pushed updates are
 * fed into CapacityStore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Src.Core.Common;
using FF.Event;
using FF.IOC;
using FF.IOC.Injection;
using FF.Worker;
using Assets.Src.SG.M;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.Server.Enum;
using Assets.Src.SG.System.Domain;

namespace Assets.Src.SG.System {
    internal class ItemService : PushReceiverService
    {
        [Inject(Required = false)]
        private ResService mResService;
        [Inject(Required = false)]
        private Injector mInjector;
        [Inject(Required = false)]
        private LuaService mLuaService;
        [Inject(Required = false)]
        private GameDTOHolder mGameDTOHolder;
        [Inject(Required = false)]
        private SystemEventGroup mSEG;

        /// <summary>
        /// Raw bytes of the item-models text; each info's Offset and Length mark one model's JSON
        /// inside it, which InfoToModel decodes as UTF-8.
        /// </summary>
        private byte[] mItemModelsBytes;
        private IDictionary<int, string> mItemID_Alias_Map;
        private IDictionary<string, int> mAlias_ItemID_Map;
        private IDictionary<int, ItemModelInfo> mInfoMap;
        /// <summary>
        /// Item infos grouped by ItemType in DoInit; backs the per-type queries GetItemModels and
        /// GetItemIDs.
        /// </summary>
        private IDictionary<SGItemType, IList<ItemModelInfo>> mInfoListMap;
        /// <summary>
        /// Cache of built models keyed by item ID, filled by InfoToModel and AddModel so each info
        /// is deserialized at most once.
        /// </summary>
        private IDictionary<int /*itemID*/, ItemModel> mModelMap;
        /// <summary>
        /// One provider per item type; TryToDoAction uses it to fetch the concrete Item for demands
        /// that name an item.
        /// </summary>
        private IDictionary<SGItemType, ItemProvider> mItemProviderMap;
        private IDictionary<long, CapacitySupplier> mCapacitySupplierMap;
        private UTF8Encoding encoding = new UTF8Encoding();

        protected override IEnumerator<Yieldable> DoStart() {
            CommonExtensions.RunAsJob(DoInit());
            // The initial suppliers are loaded from the game DTO before the push handler is
            // registered, so later pushes update existing entries through AddOrUpdateSupplier;
            // null entries are filtered out.
            mSEG.onBootFinish.AddHandler(() => {
                //执行初始化
                GameDTO gameDTO = mGameDTOHolder.GameDTO;
                gameDTO.capacityItems.Stream().Filter(FFExtensions.IsNotNull).ForEach((i) => {
                    CapacityStore.Ins.AddOrUpdateSupplier(i);
                });
                AddOnPush<CapacityItemDTO>(OnPushCapacityItemDTO);
            });
            yield break;
        }

        public string ItemIDToAlias(int itemID) {
            // Dictionary indexer, so an unknown ID throws KeyNotFoundException; AliasToItemID
            // behaves the same for an unknown alias.
            return mItemID_Alias_Map[itemID];
        }

        public int AliasToItemID(string alias) {
            return mAlias_ItemID_Map[alias];
        }

        /// <summary>
        /// Registers an externally built model under both ID and alias and in the cache; it is not
        /// added to mInfoMap or mInfoListMap, so per-type queries do not return it, and no capacity
        /// supplier is registered.
        /// </summary>
        public void AddModel(ItemModel model) {
            mItemID_Alias_Map[model.ItemID] = model.Alias;
            mAlias_ItemID_Map[model.Alias] = model.ItemID;
            mModelMap[model.ItemID] = model;
        }
        /// <summary>
        /// Checks the cache first; on a miss, builds the model from its info (InfoToModel caches
        /// it) and registers its capacity supplier only on that first build. The final cast throws
        /// InvalidCastException if the stored model is not a TModel.
        /// </summary>
        public TModel GetItemModel<TModel>(int itemID)  where TModel : class, ItemModel {
            ItemModel model = null;
            if (!mModelMap.TryGetValue(itemID, out model)) {
                ItemModelInfo info;
                if (mInfoMap.TryGetValue(itemID, out info)) {
                    model = InfoToModel(info);
                    if (model.CapacitySupplier.IsNotNull()) {
                        CapacityStore.Ins.AddSupplier(model.CapacitySupplier);
                    }
                } else {
                    throw new ArgumentException("指定ItemModel不存在 -> ItemID:" + itemID);
                }
            }
            return (TModel)model;
        }

        /// <summary>
        /// The ID wins when positive; for example (0, "gold") falls back to the alias lookup.
        /// </summary>
        public TModel GetItemModel<TModel>(int itemID, string alias) where TModel : class, ItemModel {
            if (itemID > 0) {
                return GetItemModel<TModel>(itemID);
            } else {
                return GetItemModel<TModel>(alias);
            }
        }

        /// <summary>
        /// Here the alias wins when not blank, otherwise the ID is used.
        /// </summary>
        public TModel GetItemModel<TModel>(string alias, int itemID) where TModel : class, ItemModel {
            if (alias.IsNotBlank()) {
                return GetItemModel<TModel>(alias);
            } else {
                return GetItemModel<TModel>(itemID);
            }
        }

        public TModel GetItemModel<TModel>(string alias) where TModel : class, ItemModel {
            return GetItemModel<TModel>(AliasToItemID(alias));
        }

        /// <summary>
        /// Every info of the type goes through GetItemModel, so this may build and cache models
        /// that were not loaded yet.
        /// </summary>
        public IList<TModel> GetItemModels<TModel>(SGItemType itemType) where TModel : class, ItemModel {
            IList<TModel> list = mInfoListMap.Get<SGItemType, IList<ItemModelInfo>>(itemType).Stream().Map<TModel>((i) => {
                return GetItemModel<TModel>(i.ItemID);
            }).ToList();
            return list;
        }

        /// <summary>
        /// Reads IDs straight from the infos without building any model.
        /// </summary>
        public IList<int> GetItemIDs(SGItemType itemType) {
            IList<int> list = mInfoListMap.Get<SGItemType, IList<ItemModelInfo>>(itemType).Stream().Map<int>((i) => {
                return i.ItemID;
            }).ToList();
            return list;
        }

        public IList<TModel> GetItemModels<TModel>(IList<int> itemIDs) where TModel : class, ItemModel {
            IList<TModel> list = itemIDs.Stream().Map<TModel>((i) => {
                return GetItemModel<TModel>(i);
            }).ToList();
            return list;
        }

        public void RegisterItemProvider(ItemProvider provider, SGItemType itemType) {
            mItemProviderMap[itemType] = provider;
        }

        /// <summary>
        /// For each demand, a named item (ID or alias) is looked up through the provider for its
        /// item type, then demand.SupplyItem returns the item actually used; a null result throws.
        /// A missing action plan throws, and an item type without a registered provider throws
        /// KeyNotFoundException.
        /// </summary>
        public ActionResult TryToDoAction(LocalAction action, ItemCore self, IDictionary<string, object> extParams = null) {
            ItemModel selfItemModel = GetItemModel<ItemModel>(self.ItemID);
            ActionPlanModel selfActionPlan = selfItemModel.GetActionPlan(action);
            if (selfActionPlan.IsNull()) {
                throw new ArgumentException("没有指定的Action，请检查配置!! " + action.GetName());
            }
            List<DemandResult> demandList = new List<DemandResult>();
            foreach (var demand in selfActionPlan.Demands) {
                Item demandTarget = null;
                ItemModel demandTargetModel = null;
                if (demand.AssignedItem) {
                    demandTargetModel = GetItemModel<ItemModel>(demand.ItemID, demand.Alias);
                    var itemType = SGItemTypes.ForItemID(demandTargetModel.ItemID);
                    var provider = mItemProviderMap[itemType];
                    demandTarget = provider.GetSingleItem(demandTargetModel.ItemID);
                }
                // SupplyItem receives the provider's item, or null when the demand names no item,
                // and its return value replaces it.
                demandTarget = demand.SupplyItem(demandTarget, self, extParams);
                if (demandTarget.IsNull()) {
                    throw new NullReferenceException("无法获取Demand指定的Item，请检查配置!!");
                }
                // For demands that name no item, the model is taken from the supplied item's ID.
                if (demandTargetModel.IsNull()) {
                    demandTargetModel = GetItemModel<ItemModel>(demandTarget.ItemID);
                }
                DemandResult demandResult = new DemandResult(self, demandTarget, demandTargetModel, demand, extParams);
                demandList.Add(demandResult);
            }
            List<Award> awardList = new List<Award>();
            // Awards are optional; without them the result carries an empty award list.
            if (selfActionPlan.Awards.IsNotBlank()) {
                selfActionPlan.Awards.Stream().Map((i) => {
                    return new DynamicAward(GetItemModel<ItemModel>(i.ItemID, i.Alias), self, i, extParams);
                }).ForEach((i) => {
                    awardList.Add(i);
                });
            }
            return new ActionResult(action, demandList, awardList);
        }

        /// <summary>
        /// The count is computed by the award model from self and extParams, unlike the DTO
        /// overload, which takes a fixed number.
        /// </summary>
        public Award CreateAward(AwardModel awardModel, ItemCore self = null, IDictionary<string, object> extParams = null) {
            ItemModel model = GetItemModel<ItemModel>(awardModel.ItemID, awardModel.Alias);
            long count = awardModel.CountNumber(self, extParams);
            Award award = new Award(model, count);
            return award;
        }

        /// <summary>
        /// Only dto.itemID is used; there is no alias fallback.
        /// </summary>
        public Award CreateAward(AwardDTO dto) {
            ItemModel model = GetItemModel<ItemModel>(dto.itemID);
            Award award = new Award(model, dto.number);
            return award;
        }

        public IList<Award> CreateAwardList(AwardListDTO dto) {
            return CreateAwardList(dto.awardList);
        }

        public IList<Award> CreateAwardList(List<AwardDTO> awardList) {
            IList<Award> res = awardList.Stream().Map((awardDTO) => {
                return CreateAward(awardDTO);
            }).ToList();
            return res;
        }

        public IList<Award> CreateAwardList(IList<AwardModel> modelList) {
            IList<Award> res = modelList.Stream().Map((awardModel) => CreateAward(awardModel)).ToList();
            return res;
        }

        /// <summary>
        /// The model instance comes from the injector by ModelName and its fields are overwritten
        /// from the JSON slice; for example Offset 120 and Length 40 decode bytes 120 to 159. A
        /// JSON error is logged with alias and ID, then rethrown.
        /// </summary>
        private ItemModel InfoToModel(ItemModelInfo info) {
            ItemModel model = mInjector.GetObject<ItemModel>(info.ModelName);
            string json = encoding.GetString(this.mItemModelsBytes, info.Offset, info.Length);
            try {
                UnityEngine.JsonUtility.FromJsonOverwrite(json, model);
            } catch (Exception) {
                this.Error("ItemModel JSON格式错误! {0}@{1}", info.Alias, info.ItemID);
                throw;
            }
            mModelMap[info.ItemID] = model;
            return model;
        }

        private void OnPushCapacityItemDTO(CapacityItemDTO dto) {
            CapacityStore.Ins.AddOrUpdateSupplier(dto);
        }

        /// <summary>
        /// Rebuilds all lookup maps, loads and indexes the info list, then loads the model bytes
        /// that InfoToModel slices later.
        /// </summary>
        private IEnumerator<Yieldable> DoInit() {
            mItemID_Alias_Map = new Dictionary<int, string>();
            mAlias_ItemID_Map = new Dictionary<string, int>();
            mInfoMap = new Dictionary<int, ItemModelInfo>();
            mModelMap = new Dictionary<int, ItemModel>();
            mItemProviderMap = new Dictionary<SGItemType, ItemProvider>();
            mCapacitySupplierMap = new Dictionary<long, CapacitySupplier>();

            ResGhost ghost = mResService.LoadText("config/itemmodelinfo", "ItemModelInfo");
            yield return ghost;
            TextAsset infoTxt = ghost.AsText();
            string infoText = infoTxt.text;
            // Parsing and indexing run inside the ASSISTANT job between Transfer and TransferEnd.
            yield return Jobs.Transfer("ASSISTANT");
            ItemModelList modelList = UnityEngine.JsonUtility.FromJson<ItemModelList>(infoText);
            // The Peek steps fill the alias and info maps while GroupBy builds the per-type lists;
            // a repeated ID or alias keeps the last entry.
            mInfoListMap = modelList.ModelInfoList.Stream()
                .Peek((i) => {
                    mItemID_Alias_Map[i.ItemID] = i.Alias;
                })
                .Peek((i) => {
                    mAlias_ItemID_Map[i.Alias] = i.ItemID;
                })
                .Peek((i) => {
                    mInfoMap[i.ItemID] = i;
                })
                .GroupBy<ItemModelInfo, SGItemType>((i) => {
                    return i.ItemType;
                });
            yield return Jobs.TransferEnd();
            // The text asset is given back once its string has been read.
            mResService.Back(infoTxt);
            ghost = mResService.LoadText("config/itemmodels", "ItemModels");
            yield return ghost;
            TextAsset itemsText = ghost.AsText();
            mItemModelsBytes = itemsText.bytes;
            mResService.Back(itemsText);
        }

        /// <summary>
        /// Drops every map and the byte buffer; lookups after stop fail on null.
        /// </summary>
        protected override void DoStop() {
            mItemModelsBytes = null;
            mItemID_Alias_Map = null;
            mAlias_ItemID_Map = null;
            mInfoMap = null;
            mInfoListMap = null;
            mModelMap = null;
            mItemProviderMap = null;
            mCapacitySupplierMap = null;
        }
    }
}
