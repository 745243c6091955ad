using Assets.Src.Core.Common;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.Server.Enum;
using Assets.Src.SG.System;
using Assets.Src.SG.System.Domain;
using FF.IOC.Binding;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Returns 50 of whatever item ID it is asked for; the action test registers it for RESOURCE
    /// items.
    /// </summary>
    private class Provider : ItemProvider
    {
        public Item GetSingleItem(int itemID) { return new Item(itemID, 50); }
    }

    /// <summary>
    /// A model whose members all return defaults. Bound under the name "SGItemModel", it stands in
    /// for the real model type so that building a model fails.
    /// </summary>
    private class BrokenModel : ItemModel
    {
        public int alias;
        public int ItemID { get { return 0; } }
        public string Alias { get { return null; } }
        public CapacitySupplier CapacitySupplier { get { return null; } }
        public ActionPlanModel GetActionPlan(LocalAction action) { return null; }
    }

    [Fact]
    public void BootLogsInSeedsTheCapacityStoreAndTakesPushes()
    {
        Game.Boot();
        var login = Game.Get<LoginService>().LoginInfo;
        Assert.Equal(1001, login.playerID);
        Assert.Equal(SGScopeType.OFFICIAL, login.scopeType);
        Assert.Equal("1.0", login.version);
        Assert.Equal("W", login.scopePFMark);
        // Item 10001 already has a capacity of 1000 straight after boot, before any push.
        Assert.Equal(1000, CapacityStore.Ins.GetCapacity(10001));

        Game.Server.Push("CapacityItemDTO {\"id\":2,\"itemID\":10001,\"capacity\":1500}");
        Game.Server.Push("CapacityItemDTO {\"id\":9,\"itemID\":10001,\"capacity\":5}");
        // Pushes are applied over later frames. The expected 1505 is the sum of the two pushed
        // capacities, 1500 for id 2 and 5 for id 9.
        Assert.True(Host.RunUntil(() => CapacityStore.Ins.GetCapacity(10001) == 1505));
    }

    [Fact]
    public void CatalogueGivesModelsByIDAliasAndType()
    {
        var items = Game.Items();
        Assert.Equal(20001, items.AliasToItemID("farm"));
        Assert.Equal("warehouse", items.ItemIDToAlias(20002));
        var farm = items.GetItemModel<SGItemModel>(20001);
        Assert.Equal("farm", farm.Alias);
        Assert.Same(farm, items.GetItemModel<ItemModel>("farm"));
        // An ID of 0 with an alias resolves through the alias.
        Assert.Same(farm, items.GetItemModel<ItemModel>(0, "farm"));
        // When the alias and the ID point to different models, the alias decides: "farm" wins over
        // item 10001.
        Assert.Same(farm, items.GetItemModel<ItemModel>("farm", 10001));
        Assert.Equal(new[] { 10001, 10002 }, items.GetItemIDs(SGItemType.RESOURCE));
        Assert.Equal(new[] { "farm", "warehouse" }, items.GetItemModels<ItemModel>(SGItemType.BUILDING).Select((m) => m.Alias));
        // Item 10002's capacity of 400 comes from the catalogue once it has loaded, not from a
        // push.
        Assert.Equal(400, CapacityStore.Ins.GetCapacity(10002));

        var gold = new SGItemModel();
        // The new model reuses ID 10001 but has a new alias. After AddModel, both the alias and
        // the ID resolve to it, replacing the earlier model for that ID.
        JsonUtility.FromJsonOverwrite("{\"itemID\":10001,\"alias\":\"gold2\"}", gold);
        items.AddModel(gold);
        Assert.Same(gold, items.GetItemModel<ItemModel>("gold2"));
        Assert.Same(gold, items.GetItemModel<ItemModel>(10001));
    }

    [Fact]
    public void ActionGivesDemandsAndAwardsOfItsPlan()
    {
        var items = Game.Items();
        items.RegisterItemProvider(new Provider(), SGItemType.RESOURCE);
        // PRODUCE on item 20001 gives two demands, 50 gold and 5 wood, and a single DynamicAward
        // of 20 wood.
        var result = items.TryToDoAction(LocalAction.PRODUCE, new ItemCore(20001));
        Assert.Equal(new[] { "gold", "wood" }, result.Demands.Select((d) => d.TargetModel.Alias));
        Assert.Equal(new long[] { 50, 5 }, result.Demands.Select((d) => d.Target.Number));
        var award = Assert.IsType<DynamicAward>(Assert.Single(result.Awards));
        Assert.Equal("wood", award.Model.Alias);
        Assert.Equal(20, award.Count);

        Assert.Equal(20, items.CreateAward(new AwardModel { Alias = "wood", Number = 20 }).Count);
        // A DTO names items by ID, so itemID 10001 resolves to the "gold" model with its number as
        // the count.
        var list = items.CreateAwardList(new AwardListDTO { awardList = new List<AwardDTO> { new AwardDTO { itemID = 10001, number = 3 } } });
        Assert.Equal("gold", list[0].Model.Alias);
        Assert.Equal(3, list[0].Count);
    }

    [Fact]
    public void ErrorsOfTheCatalogueAndActions()
    {
        var items = Game.Items();
        Assert.Throws<ArgumentException>(() => items.GetItemModel<ItemModel>(99999));
        // An action that is not in the item's plan throws ArgumentException.
        Assert.Throws<ArgumentException>(() => items.TryToDoAction(LocalAction.BUILD, new ItemCore(20001)));
        // PRODUCE is valid, but no item provider is registered in this freshly booted game, so the
        // lookup throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => items.TryToDoAction(LocalAction.PRODUCE, new ItemCore(20001)));

        var injector = SGGame.Ins.Injector;
        var broken = IOCModule.Create();
        broken.Bind<ItemModel>().NameTo("SGItemModel").To<BrokenModel>();
        injector.AddModule(broken, true);
        // With BrokenModel bound, looking up item 10002 throws. The logged error names the alias
        // and ID as "wood@10002".
        string log = Game.Log(() => Assert.ThrowsAny<Exception>(() => items.GetItemModel<ItemModel>(10002)));
        Assert.Contains("ItemModel JSON格式错误! wood@10002", log);
        var fixedModule = IOCModule.Create();
        fixedModule.Bind<ItemModel>().NameTo("SGItemModel").To<SGItemModel>();
        injector.AddModule(fixedModule, true);
        // After binding the real model again, the same lookup succeeds, so the failed build was
        // not kept.
        Assert.Equal("wood", items.GetItemModel<ItemModel>(10002).Alias);
    }

    [Fact]
    public void LocalServiceFillsTheTexts()
    {
        Game.Boot();
        // Texts are filled over later frames. A key that is not found returns the key itself, as
        // the next line checks.
        Assert.True(Host.RunUntil(() => Local.Ins.GetText("RES_UPDATE_TITLE") == "资源更新"));
        Assert.Equal("NO_SUCH_KEY", Local.Ins.GetText("NO_SUCH_KEY"));
    }
}
