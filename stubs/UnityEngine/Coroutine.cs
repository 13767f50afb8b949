// Stand-in for the Unity engine: coroutines and yield instructions, run by EngineLoop on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;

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
        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;

        // what it waits for
        int m_WaitFrame = -1;
        float m_WaitUntil = float.NegativeInfinity;
        Coroutine m_WaitCoroutine;
        AsyncOperation m_WaitAsync;
        internal bool m_WaitEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            if (m_Done) return;
            m_Done = true;
            m_Stack.Clear();
            m_Owner.m_Coroutines.Remove(this);
        }

        /// <summary>True when the wait condition is met (WaitForEndOfFrame is resumed separately).</summary>
        internal bool Ready
        {
            get
            {
                if (m_Done || m_WaitEndOfFrame) return false;
                if (Time.frameCount <= m_WaitFrame) return false;
                if (Time.time < m_WaitUntil - 1e-5f) return false;
                if (m_WaitCoroutine != null && !m_WaitCoroutine.m_Done) return false;
                if (m_WaitAsync != null && !m_WaitAsync.isDone) return false;
                return true;
            }
        }

        /// <summary>Runs the routine until its next yield (or its end).</summary>
        internal void Step()
        {
            m_WaitFrame = -1;
            m_WaitUntil = float.NegativeInfinity;
            m_WaitCoroutine = null;
            m_WaitAsync = null;
            m_WaitEndOfFrame = false;
            while (!m_Done)
            {
                if (m_Stack.Count == 0 || Object.IsNull(m_Owner)) { Stop(); return; }
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done) return; // stopped from inside
                if (!moved) { m_Stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case null:
                        m_WaitFrame = Time.frameCount;
                        return;
                    case WaitForSeconds w:
                        m_WaitUntil = Time.time + w.m_Seconds;
                        m_WaitFrame = Time.frameCount;
                        return;
                    case WaitForEndOfFrame _:
                        m_WaitEndOfFrame = true;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        m_WaitCoroutine = c;
                        return;
                    case AsyncOperation a:
                        if (a.isDone) continue;
                        m_WaitAsync = a;
                        return;
                    case IEnumerator e:
                        m_Stack.Push(e);
                        continue;
                    default:
                        m_WaitFrame = Time.frameCount;
                        return;
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        float m_Progress;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        /// <summary>
        /// The priority is only stored here and orders nothing; in Unity it sets the order in which
        /// pending asynchronous operations are carried out.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after Complete has run is never called here; Unity calls a handler added
        /// to an operation that has already finished at once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void SetProgress(float p) { m_Progress = p; }

        internal void Complete()
        {
            m_Progress = 1f;
            m_IsDone = true;
            completed?.Invoke(this);
        }
    }
}
