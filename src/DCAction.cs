using UnityEngine;

/// <summary>
/// An event holder that can sit in a serialized field; doAction does nothing without listeners.
/// </summary>
[System.Serializable]
public class DCAction
{
    public event System.Action OnAction;

    public void doAction()
    {
        if (OnAction != null) OnAction();
    }
}

[System.Serializable]
public class DCAction<T>
{
    public event System.Action<T> OnAction;

    public void doAction(T arg)
    {
        if (OnAction != null) OnAction(arg);
    }
}
