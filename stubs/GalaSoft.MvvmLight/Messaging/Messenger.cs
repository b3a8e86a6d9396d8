// Stand-in for MVVM Light's Messenger (MVVM Light is not served by any package registry).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalaSoft.MvvmLight.Messaging
{
    /// <summary>
    /// Delivers each message to the actions registered for its payload type and token.
    /// </summary>
    public class Messenger
    {
        private class Registration
        {
            public object Recipient;
            public Type MessageType;
            public object Token;
            public Delegate Action;
        }

        private readonly List<Registration> registrations = new List<Registration>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { Recipient = recipient, MessageType = typeof(TMessage), Token = token, Action = action });
            }
        }

        /// <summary>Registers for the messages sent without a token.</summary>
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            Register(recipient, null, action);
        }

        /// <summary>Recipients are held until they unregister, so keepTargetAlive changes nothing here.</summary>
        public void Register<TMessage>(object recipient, object token, Action<TMessage> action, bool keepTargetAlive)
        {
            Register(recipient, token, action);
        }

        public void Send<TMessage>(TMessage message)
        {
            Send(message, null);
        }

        public void Send<TMessage>(TMessage message, object token)
        {
            List<Registration> targets;
            lock (registrations)
            {
                targets = registrations.Where(r => r.MessageType == typeof(TMessage) && Equals(r.Token, token)).ToList();
            }
            foreach (var target in targets)
            {
                ((Action<TMessage>)target.Action)(message);
            }
        }

        public void Unregister(object recipient)
        {
            lock (registrations)
            {
                registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
            }
        }
    }
}
