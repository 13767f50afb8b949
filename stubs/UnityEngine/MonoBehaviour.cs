// Stand-in for the Unity engine: MonoBehaviour (coroutines; lifecycle methods are found by name, see EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal Rect m_LastRect = new Rect(float.NaN, float.NaN, float.NaN, float.NaN);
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

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop();
        }
    }
}
