// Stand-in for MVVM Light's Messenger (MVVM Light is not served by any package registry).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GalaSoft.MvvmLight.Messaging
{
    /// <summary>
    /// Delivers each message to the actions registered for its payload type and token. Recipients are held weakly,
    /// as MVVM Light holds them: a recipient that nothing else references is collected and no longer receives.
    /// </summary>
    public class Messenger
    {
        private class Registration
        {
            public WeakReference Recipient;
            public Type MessageType;
            public object Token;
            public WeakReference Action;
        }

        private readonly List<Registration> registrations = new List<Registration>();

        /// <summary>Keeps each action (and a closure it runs on) alive as long as its recipient, without keeping the recipient alive.</summary>
        private readonly ConditionalWeakTable<object, List<Delegate>> actions = new ConditionalWeakTable<object, List<Delegate>>();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action)
        {
            lock (registrations)
            {
                registrations.Add(new Registration { Recipient = new WeakReference(recipient), MessageType = typeof(TMessage), Token = token, Action = new WeakReference(action) });
                actions.GetOrCreateValue(recipient).Add(action);
            }
        }

        /// <summary>Registers for the messages sent without a token.</summary>
        public void Register<TMessage>(object recipient, Action<TMessage> action)
        {
            Register(recipient, null, action);
        }

        /// <summary>Each action is kept as long as its recipient, so keepTargetAlive changes nothing here.</summary>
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
            List<Action<TMessage>> targets;
            lock (registrations)
            {
                registrations.RemoveAll(r => !r.Recipient.IsAlive);
                targets = registrations.Where(r => r.MessageType == typeof(TMessage) && Equals(r.Token, token)).Select(r => r.Action.Target as Action<TMessage>).Where(a => a != null).ToList();
            }
            foreach (var target in targets)
            {
                target(message);
            }
        }

        public void Unregister(object recipient)
        {
            lock (registrations)
            {
                registrations.RemoveAll(r => ReferenceEquals(r.Recipient.Target, recipient));
                actions.Remove(recipient);
            }
        }
    }
}
