// Stand-in for NGUI's EventDelegate: a callback kept in a list and run when a tween finishes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    /// <summary>
    /// A one-shot delegate is removed from its list after it runs once.
    /// </summary>
    public bool oneShot;

    Callback callback;

    public EventDelegate(Callback _call)
    {
        callback = _call;
    }

    public bool Execute()
    {
        if (callback == null)
        {
            return false;
        }
        callback();
        return true;
    }

    /// <summary>
    /// Runs every delegate of the list in order; an exception is logged and the rest still run.
    /// </summary>
    public static void Execute(List<EventDelegate> _list)
    {
        if (_list == null)
        {
            return;
        }
        for (int i = 0; i < _list.Count;)
        {
            EventDelegate del = _list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
                // The callback may have changed the list.
                if (i >= _list.Count)
                {
                    break;
                }
                if (_list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    _list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }
}
