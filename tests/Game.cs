using Assets.Src.SG.System;
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game in a fresh scene as the example builds it, against the server stand-in.
/// </summary>
static class Game
{
    private static GameServer sServer;

    public static GameServer Server
    {
        get { return sServer ?? (sServer = new GameServer(7070, "server.json")); }
    }

    public static SGGame Boot()
    {
        Server.ToString();
        Host.Clear();
        Scene.Build();
        Assert.True(Host.RunUntil(() => SGGame.Ins.Booting != null && SGGame.Ins.Booting.IsDone));
        return SGGame.Ins;
    }

    public static T Get<T>()
    {
        return SGGame.Ins.Injector.GetObject<T>();
    }

    /// <summary>
    /// The booted ItemService, once its catalogue has loaded.
    /// </summary>
    public static ItemService Items()
    {
        Boot();
        var items = Get<ItemService>();
        Assert.True(Host.RunUntil(() => Loaded(items)));
        return items;
    }

    private static bool Loaded(ItemService items)
    {
        try { return items.GetItemModel<Assets.Src.SG.System.Domain.ItemModel>(10001) != null; } catch (Exception) { return false; }
    }

    public static string Log(Action action)
    {
        var old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }
}
