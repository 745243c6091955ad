/*
 * Checks three parts of the game: booting and reloading its services, how the injector resolves
 * bindings, and how the job scheduler moves coroutines between threads. Console output is captured
 * with Game.Log and parsed to get the order in which services start and stop. Host.RunUntil
 * advances frames until a condition holds, so boot, reload and jobs all finish inside the test
 * thread's frame loop.
 */
using Assets.Src.Core.Common;
using FF.IOC;
using FF.IOC.Binding;
using FF.IOC.Injection;
using FF.Worker;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class BootTests
{
    /// <summary>
    /// The expected start order; a reload must stop them in exactly the reverse of this order.
    /// </summary>
    private static readonly string[] Services = { "LoopService", "ResPreprocessingService", "ViewService", "VisualService", "ResUpdateService", "LuaService", "ABService", "ResService", "ItemService", "LocalService", "NetService", "ServerService", "ServerPushService", "AudioService", "AuthService", "LoginService", "NotificationService" };

    /// <summary>
    /// Keeps only lines that begin with "SGGame: " and end, ignoring trailing whitespace, with the
    /// suffix, then returns the second space-separated word of each. For example, "SGGame:
    /// LoopService started" gives "LoopService", so a service name containing a space would be cut
    /// short.
    /// </summary>
    private static string[] Lines(string log, string suffix)
    {
        return log.Split('\n').Where((l) => l.StartsWith("SGGame: ") && l.TrimEnd().EndsWith(suffix)).Select((l) => l.Split(' ')[1]).ToArray();
    }

    [Fact]
    public void BootStartsTheServicesInOrderAndReloadStartsThemAgain()
    {
        SGGame game = null;
        string log = Game.Log(() => game = Game.Boot());
        Assert.Equal(Services, Lines(log, "started"));
        Assert.Contains("SGGame: boot finished", log);
        // Any exception text written to the console during boot fails the test, even if the
        // exception was caught.
        Assert.DoesNotContain("Exception", log);

        log = Game.Log(() =>
        {
            game.Reload();
            // Restarting is already true when Reload returns, before any frame runs; it must be
            // false again once the new boot is done.
            Assert.True(game.Restarting);
            Assert.True(Host.RunUntil(() => game.Booting.IsDone));
        });
        // Services are stopped newest first, the reverse of the start list, and then all are
        // started again in the original order.
        Assert.Equal(Enumerable.Reverse(Services), Lines(log, "stopped"));
        Assert.Equal(Services, Lines(log, "started"));
        Assert.False(game.Restarting);
    }

    /// <summary>
    /// Target for field injection, with one unnamed dependency and one named "A".
    /// </summary>
    private class Needs
    {
        [Inject]
        public ResService res;
        [Inject(Name = "A")]
        public string a;
    }

    [Fact]
    public void InjectorResolvesNamedSingletonAndChildBindings()
    {
        var root = new Injector();
        var module = IOCModule.Create();
        module.Bind<string>().NameTo("A").ToObject("root");
        module.Bind<ResService>().AsSingleton();
        module.Bind<Needs>();
        root.AddModule(module, true);
        Assert.Equal("root", root.GetObject<string>("A"));
        // The string is bound only under the name "A", so an unnamed lookup returns null rather
        // than throwing.
        Assert.Null(root.GetObject<string>());
        Assert.Same(root.GetObject<ResService>(), root.GetObject<ResService>());
        // AsSingleton gives the same ResService every time, while the plain Needs binding builds a
        // new instance on each request.
        Assert.NotSame(root.GetObject<Needs>(), root.GetObject<Needs>());

        var child = new Injector(root);
        var childModule = IOCModule.Create();
        childModule.Bind<string>().NameTo("A").ToObject("child");
        // Bound on the child but with Application scope, which is why the root can resolve the int
        // 7 further down.
        childModule.Bind<int>().ToObject(7).In(BindingScope.Application);
        child.AddModule(childModule, true);
        var needs = child.GetObject<Needs>();
        // The child's own binding for "A" overrides the root's, while ResService, which is bound
        // only in the root, resolves to the root's singleton.
        Assert.Equal("child", needs.a);
        Assert.Same(root.GetObject<ResService>(), needs.res);
        Assert.Equal(7, root.GetObject<int>());

        var missing = IOCModule.Create();
        missing.Bind<Needs>();
        var lonely = new Injector();
        lonely.AddModule(missing, true);
        // Needs is bound, but its ResService and named string are not, so building it throws
        // InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => lonely.GetObject<Needs>());
    }

    [Fact]
    public void JobsTransferToAssistantAndBackAndSurviveAThrowingJob()
    {
        Game.Boot();
        int main = Thread.CurrentThread.ManagedThreadId, assistant = 0, back = 0, ticks = 0;
        IEnumerator<Yieldable> Transfer()
        {
            // Everything after Transfer("ASSISTANT") runs on another thread until TransferEnd
            // brings the coroutine back to the main thread.
            yield return Jobs.Transfer("ASSISTANT");
            assistant = Thread.CurrentThread.ManagedThreadId;
            yield return Jobs.TransferEnd();
            back = Thread.CurrentThread.ManagedThreadId;
        }
        IEnumerator<Yieldable> Throwing()
        {
            yield return null;
            // Fails after one yield. The test expects the job to end as done and the message to
            // appear in the log.
            throw new InvalidOperationException("boom");
        }
        IEnumerator<Yieldable> Counting()
        {
            while (++ticks < 5) yield return null;
        }
        var transfer = Transfer().RunAsJob();
        var throwing = Throwing().RunAsJob();
        var counting = Counting().RunAsJob();
        // Waits only for the transfer and counting jobs; the throwing job must already be done by
        // then, and its "boom" message must be in the captured log.
        string log = Game.Log(() => Assert.True(Host.RunUntil(() => transfer.IsDone && counting.IsDone)));
        Assert.NotEqual(main, assistant);
        Assert.Equal(main, back);
        Assert.True(throwing.IsDone);
        Assert.Equal(5, ticks);
        Assert.Contains("boom", log);
    }
}
