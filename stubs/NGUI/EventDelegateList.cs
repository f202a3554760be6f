// Stand-in for the list form of EventDelegate.Set that the game's copy of NGUI has:
// button.onClick.Set(callback) replaces the list's delegates with the callback.
using System.Collections.Generic;

public static class EventDelegateList
{
    public static EventDelegate Set(this List<EventDelegate> list, EventDelegate.Callback callback)
    {
        return EventDelegate.Set(list, callback);
    }
}
