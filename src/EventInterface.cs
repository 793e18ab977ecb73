using UnityEngine;

/// <summary>
/// Message-style click binding: a click on the target calls the receiver's method by name, with
/// the target as its argument.
/// </summary>
public class EventInterface
{
    public static void AddOnEvent(GameObject target, GameObject receiver, string methodName, string eventType)
    {
        NewEventInterface.AddOnEvent(target.transform, tr => receiver.SendMessage(methodName, target), eventType);
    }
}
