// Stand-in for Unity 4's MonoBehaviour, coroutines and yield instructions. Coroutines run in
// EngineHost's frame loop: yield null or any other value waits a frame, WaitForSeconds waits in
// scaled time, WaitForEndOfFrame waits for the frame's end, a Coroutine, AsyncOperation or WWW
// waits until done, and a yielded IEnumerator runs nested.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal bool m_Done;

        internal bool Ready(bool endOfFrame)
        {
            object w = m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (Time.frameCount < m_ResumeFrame) return false;
            if (w is WaitForSeconds) return Time.time >= m_ResumeTime;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.WaitDone();
            return true;
        }

        /// <summary>Runs the routine up to its next yield; returns false once it has ended.</summary>
        internal void Advance()
        {
            while (m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { EngineHost.ReportException(e); m_Done = true; m_Stack.Clear(); return; }
                if (!moved) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                m_ResumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws) m_ResumeTime = Time.time + ws.m_Seconds;
                return;
            }
            m_Done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return StartCoroutine((IEnumerator)EngineHost.Invoke(this, m, args), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var co = new Coroutine { m_Owner = this, m_MethodName = methodName, m_Routine = routine };
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                // Unlike Unity, which returns null when the game object is inactive, this stub
                // returns a Coroutine that is already marked done and never enters the running
                // list. A routine that yields it therefore goes on at the next frame.
                co.m_Done = true;
                return co;
            }
            co.m_Stack.Push(routine);
            co.Advance();
            if (!co.m_Done) EngineHost.s_Coroutines.Add(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineHost.s_Coroutines)
                if (co.m_Owner == this && co.m_MethodName == methodName) co.m_Done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in EngineHost.s_Coroutines)
                if (co.m_Owner == this && co.m_Routine == routine) co.m_Done = true;
        }

        public void StopAllCoroutines() { EngineHost.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineHost.s_Invokes.Add(new EngineHost.Invocation
            {
                owner = this, method = methodName, due = Time.time + time, rate = repeatRate
            });
        }

        public void CancelInvoke() { EngineHost.CancelInvokes(this, null); }

        public void CancelInvoke(string methodName) { EngineHost.CancelInvokes(this, methodName); }

        public bool IsInvoking(string methodName)
        {
            foreach (EngineHost.Invocation inv in EngineHost.s_Invokes)
                if (inv.owner == this && !inv.cancelled && inv.method == methodName) return true;
            return false;
        }
    }
}
