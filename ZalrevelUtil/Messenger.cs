using System;
using System.Collections.Generic;

namespace ZalrevelUtil
{
    /// <summary>Publish and subscribe between the parts of a program, by the type of the message.</summary>
    public static class Messenger
    {
        private static readonly Dictionary<Type, List<Delegate>> subscribers = new Dictionary<Type, List<Delegate>>();

        public static void Subscribe<T>(Action<T> handler)
        {
            lock (subscribers)
            {
                List<Delegate> handlers;
                if (!subscribers.TryGetValue(typeof(T), out handlers))
                    subscribers.Add(typeof(T), handlers = new List<Delegate>());
                handlers.Add(handler);
            }
        }

        /// <summary>Hands the message to every subscriber of its type, in the order they subscribed.</summary>
        public static void Publish<T>(T message)
        {
            Delegate[] handlers;
            lock (subscribers)
            {
                List<Delegate> list;
                handlers = subscribers.TryGetValue(typeof(T), out list) ? list.ToArray() : new Delegate[0];
            }
            foreach (Action<T> handler in handlers)
                handler(message);
        }
    }
}
