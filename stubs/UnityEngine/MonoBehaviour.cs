// Stand-in for UnityEngine (Unity's engine API): MonoBehaviour with coroutines and Invoke, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy) { Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); c.done = true; return c; }
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Invocation(this, methodName, time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Invocation(this, methodName, time, repeatRate));
        public void CancelInvoke() { foreach (Invocation i in Engine.invokes) if (i.owner == this) i.cancelled = true; }
        public void CancelInvoke(string methodName) { foreach (Invocation i in Engine.invokes) if (i.owner == this && i.method == methodName) i.cancelled = true; }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, atEndOfFrame;
        float resumeAt;
        int yieldFrame;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; if (routine != null) stack.Push(routine); else done = true; }

        internal bool Ready => !done && !owner.destroyed && !atEndOfFrame && Time.frameCount > yieldFrame && Time.time >= resumeAt
            && (waitFor == null || waitFor.done);

        internal void Step()
        {
            atEndOfFrame = false; waitFor = null; resumeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { UnityHost.Report(e); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); if (stack.Count == 0) done = true; continue; }
                object y = top.Current;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                else if (y is Coroutine c) waitFor = c;
                else if (y is IEnumerator e) { stack.Push(e); continue; }
                return;
            }
        }
    }

    internal sealed class Invocation
    {
        internal readonly MonoBehaviour owner;
        internal readonly string method;
        internal readonly float rate;
        internal readonly int frame;
        internal float due;
        internal bool cancelled;
        internal Invocation(MonoBehaviour owner, string method, float time, float rate)
        {
            this.owner = owner; this.method = method; this.rate = rate; due = Time.time + time; frame = Time.frameCount;
        }
    }
}
