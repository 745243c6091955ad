/*
 * Base MonoBehaviour for the containers that hold a view's UI: subclasses provide child add and
 * remove, appear and disappear transitions as Yieldable jobs, bring-to-top and disposal, while
 * VisualService.ApplyContainer sets CurrView from inside the assembly.
 */
using Assets.Src.Core.Framework;
using FF.Worker;
using System;
using UnityEngine;

namespace Assets.Src.SG.System.Visual
{
    public abstract class AbstractVisualContainer : MonoBehaviour, VisualContainer, IDisposable
    {
        public abstract void AddChild(GameObject go);
        public abstract void RemoveChild(GameObject go);
        public abstract Yieldable Appear(AppearType type);
        public abstract Yieldable Disappear();

        public abstract void Dispose();
        public abstract void ToTop();

        public View CurrView{ get; internal set; }

    }
}
