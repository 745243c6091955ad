/*
 * Checks how ViewService opens and closes RES_UPDATE views under PopRoot. It covers the slide-in,
 * the root raycaster being turned off during the transition, the order of view events on
 * SystemEventGroup, pausing of stacked views and closing in newest-first order.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.System;
using Assets.Src.SG.System.Visual;
using FF.Worker;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ViewTests
{
    /// <summary>
    /// Subscribes to the four view events and records the view ID; the closed event also records
    /// the view code.
    /// </summary>
    private static List<string> Events()
    {
        var events = new List<string>();
        var seg = Game.Get<SystemEventGroup>();
        seg.onViewOpen.AddHandler((s, code, id) => events.Add("open " + id));
        seg.onViewOpened.AddHandler((s, code, id) => events.Add("opened " + id));
        seg.onViewClose.AddHandler((s, code, id) => events.Add("close " + id));
        seg.onViewClosed.AddHandler((s, code, id) => events.Add(code + " closed " + id));
        return events;
    }

    /// <summary>
    /// Returns the view in the last PopRoot child, which is the newest container.
    /// </summary>
    private static View Open(ViewService views, out int id)
    {
        id = views.OpenView("RES_UPDATE");
        var entered = views.WaitViewState(id, ViewState.ENTRYED).RunAsJob();
        Assert.True(Host.RunUntil(() => entered.IsDone));
        var pop = GameObject.Find("PopRoot").transform;
        return pop.GetChild(pop.childCount - 1).GetComponent<UIVisualContainer>().CurrView;
    }

    [Fact]
    public void OpenSlidesAContainerInUnderPopRootAndCloseRemovesIt()
    {
        var game = Game.Boot();
        var views = Game.Get<ViewService>();
        var events = Events();
        int id = views.OpenView("RES_UPDATE");
        // Input is blocked as soon as OpenView returns and is restored once the view has opened.
        Assert.False(game.RootGraphicRaycaster.enabled);
        var pop = GameObject.Find("PopRoot").transform;
        var container = (RectTransform)pop.GetChild(0);
        Host.Frame();
        Host.Frame();
        // Two frames in, the container is still below its final position; by "opened" it has slid
        // to y = 0.
        Assert.True(container.anchoredPosition.y < 0);
        Assert.True(Host.RunUntil(() => events.Contains("opened " + id)));
        Assert.Equal(0, container.anchoredPosition.y, 3);
        Assert.Equal(ViewState.ENTRYED, container.GetComponent<UIVisualContainer>().CurrView.State);
        Assert.True(game.RootGraphicRaycaster.enabled);

        views.CloseView(id);
        // The second CloseView on the same ID adds no events, as the exact list below shows.
        views.CloseView(id);
        Assert.True(Host.RunUntil(() => events.Contains("RES_UPDATE closed " + id)));
        Assert.Equal(new[] { "open " + id, "opened " + id, "close " + id, "RES_UPDATE closed " + id }, events);
        Assert.Equal(0, pop.childCount);
        Assert.True(game.RootGraphicRaycaster.enabled);
    }

    [Fact]
    public void ViewsStackPauseUnderABarrierAndCloseNewestFirst()
    {
        Game.Boot();
        var views = Game.Get<ViewService>();
        var events = Events();
        int a, b;
        var first = Open(views, out a);
        var second = Open(views, out b);
        Assert.Equal(2, GameObject.Find("PopRoot").transform.childCount);
        // Opening a second view pauses the first; closing the second brings the first back to
        // ENTRYED.
        Assert.Equal(ViewState.PAUSE, first.State);
        views.CloseView(b);
        Assert.True(Host.RunUntil(() => events.Contains("RES_UPDATE closed " + b)));
        Assert.Equal(ViewState.ENTRYED, first.State);
        Assert.True(views.CloseView("RES_UPDATE"));
        Assert.True(Host.RunUntil(() => !views.CheckViewActive(a) && events.Contains("RES_UPDATE closed " + a)));
        // Closing by code returns true while a view with that code is open and false once none is
        // left.
        Assert.False(views.CloseView("RES_UPDATE"));

        int c, d;
        Open(views, out c);
        Open(views, out d);
        events.Clear();
        var all = views.CloseAllView();
        Assert.True(Host.RunUntil(() => all.IsDone));
        // CloseAllView closes the newest view first, so d closes before c.
        Assert.Equal(new[] { "close " + d, "close " + c }, events.FindAll((e) => e.StartsWith("close")));
        Assert.Equal(0, GameObject.Find("PopRoot").transform.childCount);
    }
}
