// Stand-in for UnityEngine (Unity's engine API): MonoBehaviour with coroutines, and the yield instructions.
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
            // Unity logs this as an error and returns null, while this stub logs it as a plain
            // message and returns a Coroutine already marked done.
            if (!gameObject.activeInHierarchy) { Debug.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); c.done = true; return c; }
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }

    // A running coroutine: a stack of enumerators (nested ones on top) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        int yieldFrame;
        Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; if (routine != null) stack.Push(routine); else done = true; }

        internal bool Ready => !done && !owner.destroyed && Time.frameCount > yieldFrame && (waitFor == null || waitFor.done);

        internal void Step()
        {
            waitFor = null;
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
                if (y is Coroutine c) waitFor = c;
                else if (y is IEnumerator e) { stack.Push(e); continue; }
                return;
            }
        }
    }
}
