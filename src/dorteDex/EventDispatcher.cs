/*
 * A shared event hub keyed by EventID: registering chains a callback onto the delegate stored for
 * that ID, so one registered twice runs twice. Posting runs the chain in registration order with
 * the given parameter, and an ID with no listener is ignored.
 */
using System;
using System.Collections.Generic;

namespace dorteDex
{
    public class EventDispatcher
    {
        public static EventDispatcher Instance { get; } = new EventDispatcher();

        private readonly Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

        public void RegisterListener(EventID eventID, Action<object> callback)
        {
            listeners.TryGetValue(eventID, out Action<object> current);
            listeners[eventID] = current + callback;
        }

        public void PostEvent(EventID eventID, object param = null)
        {
            if (listeners.TryGetValue(eventID, out Action<object> callback))
            {
                callback(param);
            }
        }
    }
}
