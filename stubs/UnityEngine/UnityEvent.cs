// Stand-in for Unity's engine: an event with listeners.
namespace UnityEngine.Events;

public delegate void UnityAction();

public class UnityEvent : System.Collections.Generic.List<UnityAction>
{
    public void AddListener(UnityAction call) => Add(call);

    public void Invoke()
    {
        foreach (UnityAction call in ToArray()) call();
    }
}
