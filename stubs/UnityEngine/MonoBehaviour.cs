// Stand-in for the Unity engine: MonoBehaviour (coroutines; lifecycle methods are found by name, see EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal Vector2 m_LastRectSize = new Vector2(float.NaN, float.NaN);
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            EngineLoop.AddCoroutine(co);
            co.Step();
            return co;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Messaging.Invoke(this, methodName, value, out bool found);
            if (!found || !(r is IEnumerator e))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var co = StartCoroutine(e);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_Root == routine) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
                if (c.m_MethodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }
    }
}
