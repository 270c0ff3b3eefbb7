/*
 * Checks that an EventCtrl listener gets the sender and the argument of each trigger of its event,
 * hears nothing for an unknown name and nothing after it is removed. So only the first pair is
 * recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventCtrlTests
{
    [Fact]
    public void ListenerHearsSenderAndArgumentUntilRemoved()
    {
        Engine.Reset();
        var events = new GameObject("Game").AddComponent<EventCtrl>();
        var heard = new List<object>();
        UnityEngine.Events.UnityAction<object, object> listener = (sender, arg) => { heard.Add(sender); heard.Add(arg); };

        events.AddListener(EventName.LoudBegin, listener);
        events.TriggerEvent(EventName.LoudBegin, "mic", 95f);
        events.TriggerEvent("NoSuchEvent", "mic", 1f);
        events.RemoveListener(EventName.LoudBegin, listener);
        events.TriggerEvent(EventName.LoudBegin, "mic", 96f);

        Assert.Equal(new object[] { "mic", 95f }, heard);
    }
}
