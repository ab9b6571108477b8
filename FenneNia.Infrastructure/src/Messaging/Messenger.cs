/*
 * Delivers messages to registrations that match a token and accept the message's runtime type, and
 * Unregister drops all of a recipient's registrations at once. Registrations live in one locked
 * list on the shared Default instance or any other instance. Send takes a snapshot of the matches
 * under the lock and calls them outside it, so a handler may register, unregister or send again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenneNia.Infrastructure.Messaging
{
    /// <summary>
    /// 按令牌分发消息；接收者按其注册的类型接收（消息须是该类型）
    /// </summary>
    public class Messenger
    {
        private readonly List<Registration> _registrations = new List<Registration>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<T>(object recipient, object token, Action<T> action)
        {
            lock (_registrations)
            {
                // The cast inside the wrapper holds because Send only passes messages that already
                // passed the type check.
                _registrations.Add(new Registration(recipient, token, typeof(T), message => action((T)message)));
            }
        }

        public void Send<T>(T message, object token)
        {
            List<Registration> targets;
            lock (_registrations)
            {
                // Equals compares tokens by value, so equal strings match. A derived message also
                // reaches registrations of a base type; for example, a string reaches
                // Register<object>. A null message reaches only registrations whose type is not a
                // value type.
                targets = _registrations.Where(r => Equals(r.Token, token)
                                                    && (message == null ? !r.Type.IsValueType : r.Type.IsInstanceOfType(message)))
                    .ToList();
            }
            foreach (var target in targets)
                target.Action(message);
        }

        public void Unregister(object recipient)
        {
            lock (_registrations)
            {
                // ReferenceEquals removes the recipient's registrations under every token and
                // ignores any Equals override.
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
            }
        }

        private class Registration
        {
            public Registration(object recipient, object token, Type type, Action<object> action)
            {
                Recipient = recipient;
                Token = token;
                Type = type;
                Action = action;
            }

            public object Recipient { get; }
            public object Token { get; }
            public Type Type { get; }
            public Action<object> Action { get; }
        }
    }
}
