/*
 * Keeps a process-wide list of named handlers and calls every handler registered under a name when
 * that name is sent. Untyped handlers run on every send of their name. Typed handlers run only
 * when a payload was sent and it fits their type. Sends copy the matching handlers under a lock
 * and call them outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenneNia.Infrastructure
{
    /// <summary>
    /// 按名称收发消息的总线（与 Messenger 各自独立）
    /// </summary>
    public static class MessageManager
    {
        /// <summary>
        /// Names may repeat, and each registration is appended, so registering the same name twice
        /// runs both handlers on each send.
        /// </summary>
        private static readonly List<KeyValuePair<string, Action<object, bool>>> Handlers =
            new List<KeyValuePair<string, Action<object, bool>>>();

        public static void HandleMessage(string name, Action action)
        {
            Add(name, (payload, hasPayload) => action());
        }

        public static void HandleMessage<T>(string name, Action<T> action)
        {
            Add(name, (payload, hasPayload) =>
            {
                // A send without payload skips typed handlers; a null payload reaches only
                // reference-type handlers, so SendMessage<string>("X", null) reaches
                // HandleMessage<string>("X") but not HandleMessage<int>("X").
                if (hasPayload && (payload is T || payload == null && !typeof(T).IsValueType))
                    action((T)payload);
            });
        }

        public static void SendMessage(string name)
        {
            Send(name, null, false);
        }

        public static void SendMessage<T>(string name, T payload)
        {
            Send(name, payload, true);
        }

        private static void Add(string name, Action<object, bool> handler)
        {
            lock (Handlers)
            {
                Handlers.Add(new KeyValuePair<string, Action<object, bool>>(name, handler));
            }
        }

        private static void Send(string name, object payload, bool hasPayload)
        {
            List<Action<object, bool>> targets;
            lock (Handlers)
            {
                // Copying inside the lock and invoking outside it lets a handler register or send
                // without blocking, and handlers added during a send do not run for that send.
                targets = Handlers.Where(h => h.Key == name).Select(h => h.Value).ToList();
            }
            foreach (var target in targets)
                target(payload, hasPayload);
        }
    }
}
