/*
 * A list of handlers is kept for each message name. Publish invokes the handlers for that name in
 * subscription order and does nothing for an unknown name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SynoTia.Services.Canstract
{
    public class PubSubService : IPubSubService
    {
        private readonly ConcurrentDictionary<string, List<Action<object>>> _handlers = new();
        public void Publish(string message, object payload)
        {
            if (_handlers.TryGetValue(message, out var handlers))
            {
                handlers.ForEach(handler => handler.Invoke(payload));
            }
        }

        public Action Subscribe(string message, Action<object> handler)
        {
            var handlers = _handlers.ContainsKey(message) ? _handlers[message] : _handlers[message] = new List<Action<object>>();
            handlers.Add(handler);

            // The returned action removes one occurrence of this handler from the same list, so a
            // handler added twice needs two removals.
            return () => handlers.Remove(handler);
        }
    }
}
