/*
 * Starts the game from a Unity component. On Start it sets up the main-thread and background job
 * workers, finds the Canvas raycaster and runs Boot as a job. Boot builds a fresh injector, lets
 * the system and tail modules fill it and list the service types, then builds and starts each
 * service in that order. Reload stops the current services in reverse order and boots again.
 */
using Assets.Src.Core.Framework;
using Assets.Src.SG.System;
using FF.IOC;
using FF.IOC.Binding;
using FF.Unity.Worker;
using FF.Worker;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the game: it boots the modules and services, and boots them again on Reload.
/// </summary>
public class SGGame : MonoBehaviour
{
    public static SGGame Ins { get; private set; }

    public GraphicRaycaster RootGraphicRaycaster { get; private set; }

    /// <summary>
    /// True from a Reload until its boot has finished.
    /// </summary>
    public bool Restarting { get; private set; }

    internal Injector Injector { get; private set; }

    internal Yieldable Booting { get; private set; }

    private List<Service> mServices = new List<Service>();

    private void Awake()
    {
        Ins = this;
    }

    private void Start()
    {
        // The first driver becomes the main worker, so RunAsJob jobs start on the Unity thread;
        // ASSISTANT ticks every 50 ms on a background thread.
        JobCenter.Ins.Init(new UnityWorkerDriver("MAIN", Thread.CurrentThread.ManagedThreadId), new ThreadWorkerDriver("ASSISTANT", 50));
        RootGraphicRaycaster = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>();
        Booting = Boot().RunAsJob();
    }

    public void Reload()
    {
        Restarting = true;
        // Services stop in reverse of their start order, so later services stop before the ones
        // they were started after.
        for (int i = mServices.Count - 1; i >= 0; i--)
        {
            mServices[i].Stop();
            Debug.Log("SGGame: {0} stopped".Formatx(mServices[i].GetType().Name));
        }
        Booting = Boot().RunAsJob();
    }

    /// <summary>
    /// Each service starts after the one bound before it has started.
    /// </summary>
    private IEnumerator<Yieldable> Boot()
    {
        Injector = new Injector();
        var module = IOCModule.Create();
        // The injector binds itself, so services can receive it through [Inject].
        module.Bind<Injector>().ToObject(Injector);
        Injector.AddModule(module, true);
        var types = new List<Type>();
        new SystemModule().Config(Injector, types);
        new TailModule().Config(Injector, types);
        mServices = new List<Service>();
        foreach (var type in types)
        {
            var service = (Service)Injector.GetObject(type, null);
            mServices.Add(service);
            // Yielding the job makes Boot wait until this service's Start routine ends or throws
            // before it builds the next service.
            yield return service.Start().RunAsJob();
            Debug.Log("SGGame: {0} started".Formatx(type.Name));
        }
        Restarting = false;
        Injector.GetObject<SystemEventGroup>().onBootFinish.Trigger();
        Debug.Log("SGGame: boot finished");
    }
}
