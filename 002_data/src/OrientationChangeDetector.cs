/*
 * Calls the registered actions once at Start, and again whenever Screen.width changes between
 * frames. An action is skipped when its target is null, or when its target is a MonoBehaviour that
 * is not active and enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OrientationChangeDetector : MonoBehaviour
{
    public static OrientationChangeDetector Instance { get; private set; }

    private List<UnityAction> listeners;
    /// <summary>
    /// -1 stands for not yet read. Start records the real width right after the first call, so the
    /// first Update does not fire a second time.
    /// </summary>
    private int width = -1;

    void Awake()
    {
        Instance = this;
        listeners = new List<UnityAction>();
    }

    void Start()
    {
        InvokeListeners();
        width = Screen.width;
    }

    public void AddListener(UnityAction unityAction)
    {
        // Delegates compare equal by target and method, so the same method on the same object is
        // added only once.
        if (!listeners.Contains(unityAction))
        {
            listeners.Add(unityAction);
        }
    }

    void Update()
    {
        if (width != Screen.width)
        {
            width = Screen.width;
            InvokeListeners();
        }
    }

    void InvokeListeners()
    {
        foreach (UnityAction action in listeners)
        {
            // Static methods have a null Target, so they are never invoked here.
            if (action.Target != null)
            {
                if (!(action.Target is MonoBehaviour) || ((MonoBehaviour)action.Target).isActiveAndEnabled)
                {
                    action.Invoke();
                }
            }
        }
    }
}
