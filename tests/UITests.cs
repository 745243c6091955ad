/*
 * Checks UI components inside a booted game. UIEventCatcher forwards pointer events to its view's
 * event agent and throttles clicks; ClickAudioElement creates a click sound object that is removed
 * when playback ends; FFUISpriteAnime steps through sprite frames. Time moves only when Host.Frame
 * runs, so waits are counted in frames of Host.step, and a disabled Button blocks both click
 * features.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.System;
using Assets.Src.SG.System.Visual;
using FF.Unity.Visula;
using FF.Worker;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests
{
    /// <summary>
    /// Runs frames until the elapsed time reaches the target. The 0.001 tolerance stops float drift
    /// from adding a frame: with a step of 0.05, for example, Wait(0.2f) runs four frames even if
    /// the summed t ends just below 0.2.
    /// </summary>
    private static void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 0.001f; t += Host.step) Host.Frame();
    }

    /// <summary>
    /// Boots, opens a RES_UPDATE view and pumps frames until it reaches ENTRYED. It then returns
    /// that view and the container under PopRoot that holds it.
    /// </summary>
    private static View OpenView(out UIVisualContainer container)
    {
        Game.Boot();
        var views = Game.Get<ViewService>();
        int id = views.OpenView("RES_UPDATE");
        var entered = views.WaitViewState(id, ViewState.ENTRYED).RunAsJob();
        Assert.True(Host.RunUntil(() => entered.IsDone));
        container = GameObject.Find("PopRoot").transform.GetChild(0).GetComponent<UIVisualContainer>();
        return container.CurrView;
    }

    [Fact]
    public void CatcherRaisesEachEventOnItsViewAndThrottlesClicks()
    {
        UIVisualContainer container;
        var view = OpenView(out container);
        var events = new List<string>();
        var agent = view.UIEventAgent;
        agent.onDown.AddHandler((s, e) => events.Add("down"));
        agent.onUp.AddHandler((s, e) => events.Add("up"));
        agent.onClick.AddHandler((s, e) => events.Add("click"));
        agent.onScroll.AddHandler((s, e) => events.Add("scroll"));
        agent.onMove.AddHandler((s, e) => events.Add("move"));
        var go = new GameObject("catcher", typeof(RectTransform), typeof(UIEventCatcher));
        // The catcher must sit inside the container so that its events reach this view's agent.
        container.AddChild(go);
        var data = new PointerEventData(EventSystem.current) { pointerPress = go };
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.scrollHandler);
        ExecuteEvents.Execute(go, new AxisEventData(EventSystem.current), ExecuteEvents.moveHandler);
        // Each pointer event is raised exactly once on the agent, in the order it was sent.
        Assert.Equal(new[] { "down", "up", "click", "scroll", "move" }, events);

        events.Clear();
        Wait(0.2f);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        Wait(0.2f);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        // Of the two clicks 0.2 s apart, which follow the earlier click, only one is raised.
        Assert.Equal(new[] { "click" }, events);

        go.AddComponent<Button>().interactable = false;
        // Waiting 0.4 s rules out the throttle, so the missing click below is caused only by the
        // non-interactable Button.
        Wait(0.4f);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        Assert.Equal(new[] { "click" }, events);
    }

    [Fact]
    public void ClickAudioPlaysUntilTheClipEndsUnlessTheButtonIsOff()
    {
        UIVisualContainer container;
        OpenView(out container);
        var go = new GameObject("button", typeof(ClickAudioElement));
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        // A click creates an object with this name that carries SGAudio. Playing is true at once,
        // while the AudioSource starts playing only in a later frame.
        var audio = GameObject.Find("EFFECT_UI_CLICK_202");
        Assert.True(audio.GetComponent<SGAudio>().Playing);
        Assert.True(Host.RunUntil(() => audio.GetComponent<AudioSource>().isPlaying));
        float start = Time.time;
        Assert.True(Host.RunUntil(() => !GameObject.Find("EFFECT_UI_CLICK_202")));
        // The sound object is expected to be removed about 0.3 s after playback starts.
        Assert.InRange(Time.time - start, 0.25f, 0.35f);

        go.AddComponent<Button>().interactable = false;
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        // The earlier sound object is already gone, so a null here means the disabled button
        // created no new one.
        Assert.Null(GameObject.Find("EFFECT_UI_CLICK_202"));
    }

    [Fact]
    public void SpriteAnimeShowsTheFramesInTurnAndStopsOnTheLastEachPlay()
    {
        Host.Clear();
        var sprites = new Sprite[4];
        for (int i = 0; i < 4; i++) sprites[i] = Sprite.Create(new Texture2D(1, 1, TextureFormat.RGB24, false), new Rect(0, 0, 1, 1), Vector2.zero);
        var sheet = new GameObject("sheet").AddComponent<FFSpriteSheet>();
        // The sheet's frames are set through its private "sprites" field by reflection.
        typeof(FFSpriteSheet).GetField("sprites", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sheet, sprites);
        var image = new GameObject("image", typeof(RectTransform)).AddComponent<Image>();
        var anime = new GameObject("anime").AddComponent<FFUISpriteAnime>();
        anime.AddImage(image);
        anime.SpriteSheet = sheet;
        int rounds = 0;
        // The handler adds up the round counts it is given, so rounds should equal the number of
        // finished plays.
        anime.OnRoundEnd.AddHandler((a, r) => rounds += r);
        var shown = new List<int>();
        for (int play = 1; play <= 2; play++)
        {
            anime.Play();
            for (int f = 0; f < 40; f++)
            {
                Host.Frame();
                int index = System.Array.IndexOf(sprites, image.sprite);
                // Only changes of the shown index are recorded, so a frame held for several
                // updates counts once.
                if (shown.Count == 0 || shown[shown.Count - 1] != index) shown.Add(index);
            }
            Assert.False(anime.Playing);
            Assert.Equal(play, rounds);
        }
        // Each play must run from frame 0 to frame 3 and stop there within 40 frames; a second
        // Play starts again from frame 0.
        Assert.Equal(new[] { 0, 1, 2, 3, 0, 1, 2, 3 }, shown);
    }
}
