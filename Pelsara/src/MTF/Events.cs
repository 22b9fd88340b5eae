/*
 * Provides a typed publish/subscribe system and the game's catalogue of global events, stored as
 * static fields. An abstract base keeps dispatch statistics. It also lists each event's listeners
 * as target/method pairs, so a debug view can find subscribers whose Unity object was destroyed or
 * whose pooled object is despawned. Three concrete shapes take zero, one or two arguments. Each
 * dispatch runs the event's own listeners in subscription order, then forwards into derived events
 * created lazily on the parent: constant-parameter children, per-value filtered events and
 * simplified events that drop arguments. Derived events are cached, so repeated requests return
 * the same instance, and they survive Clear with only their subscribers removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Pelsara.MTF.Minigames;
using Pelsara.Pooling;
using Pelsara.Framework.Utilities;
using Pelsara.MTF;
using Pelsara.MTF.CareerPaths;
using Pelsara.MTF.Currencies;
using Pelsara.MTF.Items;
using Pelsara.MTF.Items.Costumes;
using Pelsara.MTF.Items.House;
using Pelsara.MTF.Items.Town;
using Pelsara.MTF.Memories;
using Pelsara.MTF.Objectives;
using Pelsara.MTF.Store;
using Pelsara.MTF.Unlocking;
using Pelsara.MTF.Gameplay;
using Pelsara.MTF.Gameplay.Food;

namespace Pelsara.MTF
{
    /// <summary>
    /// Holds only nested types and static event fields; code reaches an event by its path, for
    /// example Events.Game.Player.OnLevelUp, and subscribes with += or Subscribe.
    /// </summary>
    public static class Events
    {
        #region Base classes
        /// <summary>
        /// Shared bookkeeping for every event shape: a global creation counter, per-instance
        /// dispatch statistics, and a listener view that each subclass builds by flattening its own
        /// callbacks with those of its derived events.
        /// </summary>
        public abstract class EventBase
        {
            /// <summary>
            /// One delegate's target and method, detached from the delegate type so listeners of
            /// Action, Action&lt;T&gt; and Action&lt;T1,T2&gt; can be listed together. For a static
            /// method the target is null, and for a lambda that captures variables it is the object
            /// holding those captures, not necessarily the component that subscribed.
            /// </summary>
            public struct CallbackData
            {
                public object target;
                public MethodInfo methodInfo;
                public CallbackData(object target, MethodInfo methodInfo)
                {
                    this.target = target;
                    this.methodInfo = methodInfo;
                }

                /// <summary>
                /// Evaluates if this listener is pointing to an object that has been either destroyed or despawned.
                /// This doesn't necessarily mean that there's a memory leak, as it could still be referenced by unslubscribed, but
                /// garbage collected callbacks, but should help us get a birds eye view in the dev menu, to make sure there's
                /// never a listener that can't be unsubscribed.
                /// </summary>
                public bool IsTargetDestroyedOrDespawned
                {
                    // A destroyed Unity object still has a live managed reference but compares
                    // equal to null through Unity's overloaded == operator, and the first branch
                    // relies on that gap. A null target, such as a static method, matches neither
                    // pattern and yields false.
                    get
                    {
                        if (target is UnityEngine.Object o && o.IsNotNull() && o == null)
                        {
                            return true;
                        }
                        //extra check to see if the entity we're pointing at is pooled and currently despawned
                        if (target is MonoBehaviour mb && mb != null)
                        {
                            // GetComponentInParent searches the component's own GameObject and
                            // then its parents, so a listener on a child of a pooled root counts
                            // as despawned when the root is; when no PoolMember is found, the
                            // object is treated as not pooled and this branch passes.
                            PoolMember pm = mb.GetComponentInParent<PoolMember>();
                            if (pm != null && !pm.IsSpawned)
                            {
                                return true;
                            }
                        }

                        return false;
                    }
                }
            }

            /// <summary>
            /// Counts every EventBase ever constructed, including the children created lazily by
            /// WithConstant, Filtered and the Simplified methods, and is never decremented.
            /// </summary>
            static int totalEventsCreated;
            static readonly Dictionary<object, List<EventBase>> eventContextToEvents = new Dictionary<object, List<EventBase>>();

            /// <summary>
            /// Per-instance statistics, changed only by OnDispatch.
            /// </summary>
            int dispatchCount = 0;
            /// <summary>
            /// Stays default(DateTime) until the first completed dispatch, so that value means this
            /// event has never finished dispatching.
            /// </summary>
            DateTime lastDispatch;

            /// <summary>
            /// Implementations build a new list on every read, so callers may keep or modify the
            /// result without affecting the event.
            /// </summary>
            public abstract IList<CallbackData> Listeners { get; }
            public abstract bool HasListeners { get; }
            /// <summary>
            /// Implementations remove subscribers but keep derived events cached and wired to their
            /// parent.
            /// </summary>
            public abstract void Clear();

            /// <summary>
            /// SetEventContext is reached only for a non-null context; the creation counter is
            /// incremented either way.
            /// </summary>
            protected EventBase(object context = null)
            {
                totalEventsCreated++;
                if (context != null)
                {
                    SetEventContext(context);
                }
            }

            /// <summary>
            /// Returns the shared static dictionary itself rather than a copy, so any change made
            /// through the result is seen by every caller.
            /// </summary>
            public static Dictionary<object, List<EventBase>> GetEventContextToEvents()
            {
                return eventContextToEvents;
            }

            public static int TotalEventsCreated
            {
                get => totalEventsCreated;
            }

            void SetEventContext(object context)
            {
            }

            /// <summary>
            /// How many times this event has been dispatched.
            /// </summary>
            public int DispatchCount
            {
                get => dispatchCount;
            }

            /// <summary>
            /// When this event was last dispatched.
            /// </summary>
            public DateTime LastDispatch
            {
                get => lastDispatch;
            }


            /// <summary>
            /// Subclasses call this last in Dispatch, after listeners and derived events have run.
            /// A callback that throws therefore stops the remaining listeners and leaves the count
            /// and time unchanged.
            /// </summary>
            protected void OnDispatch()
            {
                dispatchCount++;
                lastDispatch = DateTime.UtcNow;
            }


            /// <summary>
            /// Rhis is a bit of an expensive check, since it evaluates all the listeners in this event.
            /// Used only in special circumstances and with much prudence, such as during in the initalization of the game.
            /// </summary>
            public bool HasDestroyedOrDespawnedListeners
            {
                get
                {
                    // Listeners builds a fresh flattened list on each read, so it is read once
                    // here; the scan returns at the first destroyed or despawned target.
                    IList<CallbackData> listeners = Listeners;
                    for (int i = 0; i < listeners.Count; i++)
                    {
                        if (listeners[i].IsTargetDestroyedOrDespawned)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Parameterless event that supports regular listeners, one-shot listeners and
        /// constant-parameter children.
        /// </summary>
        public class Event : EventBase
        {
            /// <summary>
            /// The linked list keeps subscription order and lets Dispatch continue when a listener
            /// removes its own node. Duplicates are allowed: subscribing the same delegate twice
            /// makes it run twice per dispatch.
            /// </summary>
            readonly LinkedList<Action> listeners = new LinkedList<Action>();
            /// <summary>
            /// Two one-shot buffers swap roles on each Dispatch. SubscribeOnce always writes to the
            /// active one, so callbacks registered while the other buffer is being drained wait for
            /// the next dispatch instead of joining the loop that is running.
            /// </summary>
            readonly List<Action> onceListenersA = new List<Action>();
            readonly List<Action> onceListenersB = new List<Action>();
            bool activeOnceListenersB;
            /// <summary>
            /// Maps each value passed to WithConstant to its child event; created on first use.
            /// </summary>
            Dictionary<object, EventBase> addedConstantParameters;
            /// <summary>
            /// The forwarding delegates that WithConstant subscribed, kept so Clear can restore
            /// them after wiping listeners.
            /// </summary>
            readonly List<Action> constantParameterFeeds = new List<Action>();

            public Event(object context = null) : base(context)
            {
            }

            /// <summary>
            /// Returns an Event&lt;T&gt; that fires with the fixed value every time this event
            /// fires. Keys use object equality, so calling WithConstant(3) twice returns one shared
            /// child and subscribes one feed. A null value throws from the dictionary lookup. The
            /// feed is appended as an ordinary listener, so it runs after listeners subscribed
            /// earlier and before those subscribed later.
            /// </summary>
            public Event<T> WithConstant<T>(T value)
            {
                if (addedConstantParameters == null)
                {
                    addedConstantParameters = new Dictionary<object, EventBase>();
                }

                object key = value;
                if (addedConstantParameters.TryGetValue(key, out EventBase v))
                {
                    return (Event<T>)v;
                }

                var eventWithConstant = new Event<T>();
                addedConstantParameters.Add(value, eventWithConstant);
                Action feed = () => eventWithConstant.Dispatch(value);
                constantParameterFeeds.Add(feed);
                Subscribe(feed);
                return eventWithConstant;
            }

            /// <summary>
            /// Chooses the buffer that receives SubscribeOnce calls; Dispatch flips the flag before
            /// draining the other buffer.
            /// </summary>
            List<Action> ActiveOnceListeners { get => activeOnceListenersB ? onceListenersB : onceListenersA; }

            /// <summary>
            /// Virtual so SingleDispatchEvent can intercept both direct calls and +=, which routes
            /// through this method.
            /// </summary>
            public virtual void Subscribe(Action callback)
            {
                listeners.AddLast(callback);
            }

            /// <summary>
            /// Removes the first equal delegate from the regular list and from both one-shot
            /// buffers. Delegate equality compares target and method. A capturing lambda creates a
            /// new closure each time it is evaluated, so passing a re-created one finds no match,
            /// while a method group on the same instance does match.
            /// </summary>
            public void Unsubscribe(Action callback)
            {
                listeners.Remove(callback);
                if (onceListenersA != null)
                {
                    onceListenersA.Remove(callback);
                }
                if (onceListenersB != null)
                {
                    onceListenersB.Remove(callback);
                }
            }

            /// <summary>
            /// The callback runs at most once, on a later Dispatch, and is then dropped. Called
            /// from a regular listener during Dispatch, it still lands in the buffer about to be
            /// drained and runs in that same dispatch, because the swap happens only after regular
            /// listeners finish.
            /// </summary>
            public void SubscribeOnce(Action callback)
            {
                ActiveOnceListeners.Add(callback);
            }

            /// <summary>
            /// Matches on method and target rather than delegate equality, and checks regular
            /// listeners plus only the active one-shot buffer.
            /// </summary>
            bool ContainsCallback(Action callback)
            {
                foreach (Action listener in listeners)
                {
                    if (listener.Method == callback.Method && listener.Target == callback.Target)
                    {
                        return true;
                    }
                }
                for (int i = 0; i < ActiveOnceListeners.Count; i++)
                {
                    Action onceListener = ActiveOnceListeners[i];
                    if (onceListener.Method == callback.Method && onceListener.Target == callback.Target)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Order: regular listeners in subscription order, with WithConstant feeds among them;
            /// then one-shot callbacks; then statistics. Constant children therefore fire from
            /// inside the first phase.
            /// </summary>
            public virtual void Dispatch()
            {
                for (LinkedListNode<Action> l = listeners.First; l != null;)
                {
                    // Next is read before invoking, so the loop survives a callback that
                    // unsubscribes itself. A listener appended during dispatch still runs this
                    // time, unless it was added while the last node was running.
                    var next = l.Next;
                    l.Value();
                    l = next;
                }

                // Take the buffer to drain, then flip, so SubscribeOnce calls made by the drained
                // callbacks go to the other buffer. Example: A is subscribed once, and while
                // running A subscribes B once; this dispatch runs only A, and the next runs B.
                List<Action> onceListeners = ActiveOnceListeners;
                activeOnceListenersB = !activeOnceListenersB;
                for (int i = 0; i < onceListeners.Count; i++)
                {
                    Action onceListener = onceListeners[i];
                    onceListener();
                }
                // Emptying the drained buffer readies it for its next turn as the active buffer.
                onceListeners.Clear();
                OnDispatch();
            }

            /// <summary>
            /// Returns the same instance, so `Events.X += handler` on a non-readonly static field
            /// assigns the event back to itself and keeps its runtime type, subscribers and
            /// children.
            /// </summary>
            public static Event operator +(Event e, Action a)
            {
                e.Subscribe(a);
                return e;
            }

            public static Event operator -(Event e, Action a)
            {
                e.Unsubscribe(a);
                return e;
            }

            /// <summary>
            /// Includes the WithConstant feed delegates themselves (their target is the object
            /// holding the captured value and child), the children's own listeners, and both
            /// one-shot buffers.
            /// </summary>
            public override IList<CallbackData> Listeners
            {
                get
                {
                    var result = new List<CallbackData>(listeners.Count);
                    result.AddRange(listeners.Select(l => new CallbackData(l.Target, l.Method)));
                    result.AddRange(onceListenersA.Select(l => new CallbackData(l.Target, l.Method)));
                    result.AddRange(onceListenersB.Select(l => new CallbackData(l.Target, l.Method)));
                    if (addedConstantParameters != null)
                    {
                        foreach (EventBase constantParameterEvent in addedConstantParameters.Values)
                        {
                            result.AddRange(constantParameterEvent.Listeners);
                        }
                    }
                    return result;
                }
            }

            /// <summary>
            /// Feeds are regular listeners, so once WithConstant has been called this reports true
            /// even when no child has subscribers, and it stays true after Clear.
            /// </summary>
            public override bool HasListeners
            {
                get
                {
                    if (listeners.Count > 0)
                    {
                        return true;
                    }
                    if (onceListenersA.Count > 0)
                    {
                        return true;
                    }
                    if (onceListenersB.Count > 0)
                    {
                        return true;
                    }
                    if (addedConstantParameters != null)
                    {
                        foreach (EventBase constantParameterEvent in addedConstantParameters.Values)
                        {
                            if (constantParameterEvent.HasListeners)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            /// <summary>
            /// Wipes subscribers but restores the WithConstant feeds, so children handed out
            /// earlier keep receiving dispatches while losing their own subscribers. Example: after
            /// x = e.WithConstant(5); x += f; e.Clear();, the call e.Dispatch() still dispatches x,
            /// but f no longer runs.
            /// </summary>
            public override void Clear()
            {
                listeners.Clear();
                foreach (Action feed in constantParameterFeeds)
                {
                    listeners.AddLast(feed);
                }
                if (onceListenersA.Count > 0)
                {
                    onceListenersA.Clear();
                }
                if (onceListenersB.Count > 0)
                {
                    onceListenersB.Clear();
                }
                if (addedConstantParameters != null)
                {
                    foreach (EventBase constantParameterEvent in addedConstantParameters.Values)
                    {
                        constantParameterEvent.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Event that may be dispatched only once; after that, new subscribers are invoked on the
        /// spot, so a subscriber that arrives late still reacts to the milestone.
        /// </summary>
        public class SingleDispatchEvent : Event
        {
            bool hasBeenDispatched = false;
            public SingleDispatchEvent() : base()
            {
            }

            /// <summary>
            /// A second call throws InvalidOperationException. The flag is set before listeners
            /// run, so a callback subscribed during this dispatch is invoked immediately rather
            /// than queued.
            /// </summary>
            public override void Dispatch()
            {
                if (hasBeenDispatched)
                {
                    throw new InvalidOperationException("Dispatch has already been called");
                }
                hasBeenDispatched = true;
                base.Dispatch();
            }

            /// <summary>
            /// Covers += as well, since the operator calls this virtual method. Callbacks run
            /// immediately are not stored, so a later Unsubscribe has nothing to remove.
            /// </summary>
            public override void Subscribe(Action callback)
            {
                if (hasBeenDispatched)
                {
                    callback();
                    return;
                }
                base.Subscribe(callback);
            }
        }

        /// <summary>
        /// One-argument event without one-shot listeners. Besides its own listeners, it can feed
        /// two-argument children through WithConstant, one parameterless event per matching value
        /// through Filtered, and one parameterless event through Simplified.
        /// </summary>
        public class Event<T> : EventBase
        {
            /// <summary>
            /// Created by Simplified on first use and fired after every dispatch, whatever the
            /// argument.
            /// </summary>
            Event simplifiedEvent;
            /// <summary>
            /// One parameterless event per argument value, keyed with T's default equality.
            /// </summary>
            Dictionary<T, Event> filteredEvents;
            readonly LinkedList<Action<T>> listeners = new LinkedList<Action<T>>();
            Dictionary<object, EventBase> addedConstantParameters;
            readonly List<Action<T>> constantParameterFeeds = new List<Action<T>>();

            public Event(object context = null) : base(context)
            {
            }

            /// <summary>
            /// Returns an Event&lt;T, T2&gt; fired with this event's argument plus the fixed value.
            /// Caching and ordering match the parameterless version: one child and one feed per
            /// distinct value, and null throws.
            /// </summary>
            public Event<T, T2> WithConstant<T2>(T2 value)
            {
                if (addedConstantParameters == null)
                {
                    addedConstantParameters = new Dictionary<object, EventBase>();
                }

                object key = value;
                if (addedConstantParameters.TryGetValue(key, out EventBase v))
                {
                    return (Event<T, T2>)v;
                }

                var eventWithConstant = new Event<T, T2>();
                addedConstantParameters.Add(value, eventWithConstant);
                Action<T> feed = t => eventWithConstant.Dispatch(t, value);
                constantParameterFeeds.Add(feed);
                Subscribe(feed);
                return eventWithConstant;
            }

            /// <summary>
            /// Every call returns the same instance, whose subscribers learn of each dispatch
            /// without receiving the argument.
            /// </summary>
            public Event Simplified()
            {
                if (simplifiedEvent != null)
                {
                    return simplifiedEvent;
                }
                simplifiedEvent = new Event();
                return simplifiedEvent;
            }

            /// <summary>
            /// Returns the cached event for that value, creating it once. On an
            /// Event&lt;MinigameID&gt;, for example, Filtered(id) fires only when Dispatch receives
            /// an equal id. A null key throws, and once any filter exists, Dispatch(null) throws
            /// from the same lookup.
            /// </summary>
            public Event Filtered(T firstParam)
            {
                if (filteredEvents == null)
                {
                    filteredEvents = new Dictionary<T, Event>();
                }

                if (filteredEvents.TryGetValue(firstParam, out Event e))
                {
                    return e;
                }
                e = new Event();
                filteredEvents.Add(firstParam, e);
                return e;
            }

            public void Subscribe(Action<T> callback)
            {
                listeners.AddLast(callback);
            }

            public void Unsubscribe(Action<T> callback)
            {
                // Removes only the first equal delegate.
                listeners.Remove(callback);
            }

            bool ContainsCallback(Action<T> callback)
            {
                foreach (Action<T> listener in listeners)
                {
                    if (listener.Method == callback.Method && listener.Target == callback.Target)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Runs listeners (constant feeds included), then the filtered event matching t if one
            /// exists, then the simplified event, then records statistics. Each derived event also
            /// records its own dispatch.
            /// </summary>
            public void Dispatch(T t)
            {
                for (LinkedListNode<Action<T>> l = listeners.First; l != null;)
                {
                    // Reading Next first keeps iteration going when a callback unsubscribes
                    // itself, as in Event.Dispatch.
                    var next = l.Next;
                    l.Value(t);
                    l = next;
                }

                if (filteredEvents != null)
                {
                    if (filteredEvents.TryGetValue(t, out Event filteredEvent))
                    {
                        filteredEvent.Dispatch();
                    }
                }

                if (simplifiedEvent != null)
                {
                    simplifiedEvent.Dispatch();
                }

                OnDispatch();
            }

            /// <summary>
            /// Returns the same instance so that += on a static field keeps the event, as in Event.
            /// </summary>
            public static Event<T> operator +(Event<T> e, Action<T> a)
            {
                e.Subscribe(a);
                return e;
            }

            public static Event<T> operator -(Event<T> e, Action<T> a)
            {
                e.Unsubscribe(a);
                return e;
            }

            /// <summary>
            /// Flattens own listeners (feeds included), constant children, the filtered event of
            /// every value, and the simplified event.
            /// </summary>
            public override IList<CallbackData> Listeners
            {
                get
                {
                    var result = new List<CallbackData>(listeners.Count);
                    result.AddRange(listeners.Select(l => new CallbackData(l.Target, l.Method)));

                    if (addedConstantParameters != null)
                    {
                        foreach (EventBase constantParameterEvent in addedConstantParameters.Values)
                        {
                            result.AddRange(constantParameterEvent.Listeners);
                        }
                    }

                    if (filteredEvents != null)
                    {
                        foreach (Event filteredEvent in filteredEvents.Values)
                        {
                            result.AddRange(filteredEvent.Listeners);
                        }
                    }

                    if (simplifiedEvent != null)
                    {
                        result.AddRange(simplifiedEvent.Listeners);
                    }

                    return result;
                }
            }

            public override bool HasListeners
            {
                get
                {
                    if (listeners.Count > 0)
                    {
                        return true;
                    }

                    if (simplifiedEvent != null && simplifiedEvent.HasListeners)
                    {
                        return true;
                    }

                    if (addedConstantParameters != null)
                    {
                        foreach (EventBase constantParameterEvent in addedConstantParameters.Values)
                        {
                            if (constantParameterEvent.HasListeners)
                            {
                                return true;
                            }
                        }
                    }

                    if (filteredEvents != null)
                    {
                        foreach (Event filteredEvent in filteredEvents.Values)
                        {
                            if (filteredEvent.HasListeners)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }

            /// <summary>
            /// Restores the constant feeds as Event.Clear does; filtered and simplified events stay
            /// cached and keep firing but lose their subscribers.
            /// </summary>
            public override void Clear()
            {
                listeners.Clear();
                foreach (Action<T> feed in constantParameterFeeds)
                {
                    listeners.AddLast(feed);
                }
                if (simplifiedEvent != null)
                {
                    simplifiedEvent.Clear();
                }
                if (addedConstantParameters != null)
                {
                    foreach (EventBase constantParameterEvent in addedConstantParameters.Values)
                    {
                        constantParameterEvent.Clear();
                    }
                }
                if (filteredEvents != null)
                {
                    foreach (Event filteredEvent in filteredEvents.Values)
                    {
                        filteredEvent.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Two-argument event with neither constant children nor one-shot listeners; its derived
        /// events either drop one argument or filter on the first.
        /// </summary>
        public class Event<T1, T2> : EventBase
        {
            Event simplifiedEvent;
            /// <summary>
            /// Field names say which argument is kept, while the accessor names say which is
            /// removed: simplifiedEventT1 receives only t1 and simplifiedEventT2 receives only t2.
            /// </summary>
            Event<T1> simplifiedEventT1;
            Event<T2> simplifiedEventT2;
            /// <summary>
            /// Keyed by the first argument; each event here carries the second argument.
            /// </summary>
            Dictionary<T1, Event<T2>> filteredEvents;
            readonly LinkedList<Action<T1, T2>> listeners = new LinkedList<Action<T1, T2>>();

            public Event(object context = null) : base(context)
            {
            }

            /// <summary>
            /// Keeps the second argument; on Minigame.OnEarnCoins, for example, this yields an
            /// Event&lt;int&gt; of amounts from any minigame.
            /// </summary>
            public Event<T2> SimplifiedRemoveParam1()
            {
                if (simplifiedEventT2 != null)
                {
                    return simplifiedEventT2;
                }
                simplifiedEventT2 = new Event<T2>();
                return simplifiedEventT2;
            }

            /// <summary>
            /// Keeps the first argument and is fired with t1 on every dispatch.
            /// </summary>
            public Event<T1> SimplifiedRemoveParam2()
            {
                if (simplifiedEventT1 != null)
                {
                    return simplifiedEventT1;
                }
                simplifiedEventT1 = new Event<T1>();
                return simplifiedEventT1;
            }

            /// <summary>
            /// don't use this, weird stuff might happen
            /// </summary>
            public Event<T2> Simplified(T1 t1)
            {
                // The argument is ignored, so every call, whatever value is passed, returns the
                // single event that drops the first parameter.
                return SimplifiedRemoveParam1();
            }


            /// <summary>
            /// don't use this, weird stuff might happen
            /// </summary>
            public Event<T1> Simplified(T2 t2)
            {
                // The argument is ignored, so every call returns the single event that drops the
                // second parameter.
                return SimplifiedRemoveParam2();
            }

            /// <summary>
            /// Example: Minigame.OnEarnCoins.Filtered(id) gives an Event&lt;int&gt; that receives
            /// the amount only when the first argument of Dispatch equals id; a null key throws.
            /// </summary>
            public Event<T2> Filtered(T1 firstParam)
            {
                if (filteredEvents == null)
                {
                    filteredEvents = new Dictionary<T1, Event<T2>>();
                }

                if (filteredEvents.TryGetValue(firstParam, out Event<T2> e))
                {
                    return e;
                }
                e = new Event<T2>();
                filteredEvents.Add(firstParam, e);
                return e;
            }

            public void Subscribe(Action<T1, T2> callback)
            {
                listeners.AddLast(callback);
            }

            public void Unsubscribe(Action<T1, T2> callback)
            {
                listeners.Remove(callback);
            }

            bool ContainsCallback(Action<T1, T2> callback)
            {
                foreach (Action<T1, T2> listener in listeners)
                {
                    if (listener.Method == callback.Method && listener.Target == callback.Target)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Order: own listeners, then the filtered event for t1 with t2, then the T1-only
            /// event, then the T2-only event, then statistics.
            /// </summary>
            public void Dispatch(T1 t1, T2 t2)
            {
                for (LinkedListNode<Action<T1, T2>> l = listeners.First; l != null;)
                {
                    var next = l.Next;
                    l.Value(t1, t2);
                    l = next;
                }

                if (filteredEvents != null)
                {
                    if (filteredEvents.TryGetValue(t1, out Event<T2> filteredEvent))
                    {
                        filteredEvent.Dispatch(t2);
                    }
                }

                if (simplifiedEventT1 != null)
                {
                    simplifiedEventT1.Dispatch(t1);
                }

                if (simplifiedEventT2 != null)
                {
                    simplifiedEventT2.Dispatch(t2);
                }
                OnDispatch();
            }

            public static Event<T1, T2> operator +(Event<T1, T2> e, Action<T1, T2> a)
            {
                e.Subscribe(a);
                return e;
            }

            public static Event<T1, T2> operator -(Event<T1, T2> e, Action<T1, T2> a)
            {
                e.Unsubscribe(a);
                return e;
            }

            /// <summary>
            /// Flattens own listeners, every filtered event and both argument-dropping events.
            /// </summary>
            public override IList<CallbackData> Listeners
            {
                get
                {
                    var result = new List<CallbackData>(listeners.Count);
                    result.AddRange(listeners.Select(l => new CallbackData(l.Target, l.Method)));

                    if (filteredEvents != null)
                    {
                        foreach (Event<T2> filteredEvent in filteredEvents.Values)
                        {
                            result.AddRange(filteredEvent.Listeners);
                        }
                    }

                    if (simplifiedEventT1 != null)
                    {
                        result.AddRange(simplifiedEventT1.Listeners);
                    }

                    if (simplifiedEventT2 != null)
                    {
                        result.AddRange(simplifiedEventT2.Listeners);
                    }

                    return result;
                }
            }

            public override bool HasListeners
            {
                get
                {
                    if (listeners.Count > 0)
                    {
                        return true;
                    }

                    if (simplifiedEventT1 != null && simplifiedEventT1.HasListeners)
                    {
                        return true;
                    }
                    if (simplifiedEventT2 != null && simplifiedEventT2.HasListeners)
                    {
                        return true;
                    }

                    if (filteredEvents != null)
                    {
                        foreach (Event<T2> filteredEvent in filteredEvents.Values)
                        {
                            if (filteredEvent.HasListeners)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }

            /// <summary>
            /// Has no feeds to restore; derived events stay cached and lose only their subscribers.
            /// </summary>
            public override void Clear()
            {
                listeners.Clear();
                if (simplifiedEventT1 != null)
                {
                    simplifiedEventT1.Clear();
                }
                if (simplifiedEventT2 != null)
                {
                    simplifiedEventT2.Clear();
                }
                if (filteredEvents != null)
                {
                    foreach (Event<T2> filteredEvent in filteredEvents.Values)
                    {
                        filteredEvent.Clear();
                    }
                }
            }
        }
        #endregion

        #region actual event definitions
        /// <summary>
        /// These are declared as Event but created as SingleDispatchEvent, so calls through the
        /// Event type still reach the overrides: a second Dispatch throws, and late subscribers run
        /// at once.
        /// </summary>
        public static class Core
        {
            public static Event OnInitializationFinished = new SingleDispatchEvent();
            public static Event OnSplashScreenClosing = new SingleDispatchEvent();
            public static Event OnSplashScreenFinished = new SingleDispatchEvent();

            /// <summary>
            /// Plain events, so they can be dispatched repeatedly, and late subscribers wait for
            /// the next dispatch.
            /// </summary>
            public static class Loading
            {
                public static Event OnLoadingStarted = new Event();
                public static Event OnLoadingFinished = new Event();
            }
        }

        /// <summary>
        /// Each field is created during the class's static initialization and lives for the rest of
        /// the run, so every stored listener keeps its target reachable until it is unsubscribed or
        /// the event is cleared.
        /// </summary>
        public static class Game
        {
            public static class Tamagotchi
            {
                public static Event<TamagotchiID> OnSentToTown = new Event<TamagotchiID>();
                public static Event<TamagotchiID> OnNewStarted = new Event<TamagotchiID>();
                public static Event<CostumeItem, CostumeItem> OnActiveTamaCostumeChanged = new Event<CostumeItem, CostumeItem>();
                public static Event OnWarpedInTown = new Event();
                public static Event<TamagotchiID> OnNewUnlocked = new Event<TamagotchiID>();
            }

            /// <summary>
            /// Following the note on OnEvolved, SimplifiedRemoveParam1 yields only the new stage,
            /// and Filtered(oldStage) yields the new stages reached from that stage.
            /// </summary>
            public static class Evolution
            {
                public static Event<TamagotchiID> OnEvolvePointsAdded = new Event<TamagotchiID>();
                /// <summary>
                /// params are old stage, new stage
                /// </summary>
                public static Event<TamagotchiID, TamagotchiID> OnEvolved = new Event<TamagotchiID, TamagotchiID>();
            }

            public static class Player
            {
                public static Event<float> OnXPAdded = new Event<float>();
                public static Event<int> OnLevelUp = new Event<int>();
                public static Event<TownItem, TownItem> OnTownItemChanged = new Event<TownItem, TownItem>();
                public static Event<bool> OnHouseItemChanged = new Event<bool>();
                public static Event<HouseItem> OnHouseItemBought = new Event<HouseItem>();
            }

            /// <summary>
            /// OnProgress.Filtered(career) yields an Event&lt;Objective&gt; that fires only for
            /// that career's progress.
            /// </summary>
            public static class Careers
            {
                /// <summary>
                /// params are career, objective
                /// </summary>
                public static Event<CareerPath, Objective> OnProgress = new Event<CareerPath, Objective>();
                public static Event<CareerPath> OnCompleted = new Event<CareerPath>();
                public static Event<CareerPath> OnNewCompleted = new Event<CareerPath>();
            }

            public static class DailyChallenges
            {
                /// <summary>
                /// params are objective
                /// </summary>
                public static Event<Objective> OnProgress = new Event<Objective>();
                public static Event<Objective> OnCompleted = new Event<Objective>();
            }

            public static class DailyGifts
            {
                /// <summary>
                /// Parameterless, so SubscribeOnce is available here, unlike on the one-argument
                /// events.
                /// </summary>
                public static Event OnObtained = new Event();
            }

            public static class Activities
            {
                public static class Eating
                {
                    public static Event<FoodItem> OnEaten = new Event<FoodItem>();
                }

                public static class Pooping
                {
                    public static Event<float> OnTap = new Event<float>();
                }

                /// <summary>
                /// The float events carry fractions from 0 to 1, per their notes; Filtered on them
                /// would match only exactly equal float values.
                /// </summary>
                public static class Bathing
                {
                    public static Event OnGrabSoap = new Event();
                    /// <summary>
                    /// params are percentage (from 0 to 1) of dropped soap foam
                    /// </summary>
                    public static Event<float> OnFoaming = new Event<float>();
                    /// <summary>
                    /// params are percentage (from 0 to 1) of soap foam when dropped
                    /// </summary>
                    public static Event<float> OnDropSoap = new Event<float>();
                    public static Event OnReadyToRinse = new Event();

                    /// <summary>
                    /// params are percentage (from 0 to 1) of used water
                    /// </summary>
                    public static Event<float> OnRinsing = new Event<float>();
                    /// <summary>
                    /// params are percentage (from 0 to 1) of rinsed foam when released
                    /// </summary>
                    public static Event<float> OnReleaseShower = new Event<float>();
                    public static Event OnClean = new Event();

                }
                
                public static class Petting
                {
                    /// <summary>
                    /// params are timestamp
                    /// </summary>
                    public static Event<float> OnRubEnd = new Event<float>();
                }
            }

            /// <summary>
            /// Parameterless and reusable; each can be dispatched any number of times.
            /// </summary>
            public static class State
            {
                public static Event OnIdle = new Event();
                public static Event OnBusy = new Event();

            }

            /// <summary>
            /// The reward events carry the interface type, so Filtered on them keys on the
            /// unlockable's own equality.
            /// </summary>
            public static class LevelUp
            {
                public static Event OnTapToContinue = new Event();
                public static Event OnCoinReward = new Event();
                public static Event OnCoinRewardTapToContinue = new Event();
                public static Event<ILevelUnlockable> OnReward = new Event<ILevelUnlockable>();
                public static Event<ILevelUnlockable> OnRewardTapToContinue = new Event<ILevelUnlockable>();
            }

            /// <summary>
            /// Filtered(currency) gives a parameterless event for one currency's reward.
            /// </summary>
            public static class PhotoCollection
            {
                public static Event<CurrencyID> OnReward = new Event<CurrencyID>();
                public static Event<CurrencyID> OnRewardTapToContinue = new Event<CurrencyID>();
            }

            public static class EggOpening
            {
                public static Event OnTap = new Event();
            }

            public static class MemorableMoments
            {
                public static Event<MemorableMoment> OnCompleted = new Event<MemorableMoment>();
            }

            public static class Inventory
            {
                /// <summary>
                /// params are item that was purchased
                /// </summary>
                public static Event<Item> OnBuyItem = new Event<Item>();
            }
        }

        /// <summary>
        /// Within Events, the simple name Store means this nested class rather than the
        /// Pelsara.MTF.Store namespace; types from that namespace are reached through the using
        /// directive.
        /// </summary>
        public static class Store
        {
            public static Event<StoreItem> OnItemPurchased = new Event<StoreItem>();
        }

        /// <summary>
        /// OnStart.Filtered(id) gives a parameterless event for one minigame, and OnEarnCoins can
        /// be split per minigame or reduced to amounts alone.
        /// </summary>
        public static class Minigame
        {
            /// <summary>
            /// params are minigame id
            /// </summary>
            public static Event<MinigameID> OnStart = new Event<MinigameID>();

            /// <summary>
            /// params are minigame id and amount of coins/score earned
            /// </summary>
            public static Event<MinigameID, int> OnEarnCoins = new Event<MinigameID, int>();

            /// <summary>
            /// Each gem colour has its own event rather than sharing one event with a colour
            /// argument, so each colour is subscribed to separately.
            /// </summary>
            public static class MatchThree
            {
                /// <summary>
                ///	the int is the number of lines cleared in a play
                /// </summary>
                public static Event<int> OnLineClear = new Event<int>();
                public static Event OnLevelCompleted = new Event();
                public static Event<int> OnYellowGemMatch = new Event<int>();
                public static Event<int> OnBlueGemMatch = new Event<int>();
                public static Event<int> OnGreenGemMatch = new Event<int>();
                public static Event<int> OnPinkGemMatch = new Event<int>();
                public static Event<int> OnOrangeGemMatch = new Event<int>();
            }

            /// <summary>
            /// Each column has its own event, so a listener for all taps subscribes to all four.
            /// </summary>
            public static class PianoTiles
            {
                public static Event<int> OnTapColumn1 = new Event<int>(); // <- count
                public static Event<int> OnTapColumn2 = new Event<int>(); // <- count
                public static Event<int> OnTapColumn3 = new Event<int>(); // <- count
                public static Event<int> OnTapColumn4 = new Event<int>(); // <- count
                public static Event<int> OnScoreEarned = new Event<int>(); // <- score
                public static Event<int> OnCoinEarned = new Event<int>(); // <- coin
            }

            public static class PlanetJump
            {
                public static Event<int> OnStarCollected = new Event<int>(); //<- coin
                public static Event<int> OnBlackHoleSunJump = new Event<int>(); // <- count
                public static Event<int> OnPlanetJump = new Event<int>(); // <- count
            }

            public static class HideAndSeek
            {
                public static Event OnLevelCompleted = new Event();
            }

            public static class Basketball
            {
                public static Event<int> OnScoreEarned = new Event<int>(); //<- score
                public static Event<int> OnRinglessShot = new Event<int>(); //<- count
                public static Event<int> OnFloatingCoinCollected = new Event<int>(); //<- count
            }

            public static class DoodlePop
            {
                public static Event<int> OnScoreEarned = new Event<int>(); //<- score
                public static Event<int> OnPairTapped = new Event<int>(); //<- score
                public static Event<int> OnFoodTapped = new Event<int>(); //<- score
                public static Event<int> OnSportsTapped = new Event<int>(); //<- score
                public static Event<int> OnDrinksTapped = new Event<int>(); //<- score
            }

            /// <summary>
            /// All three are Event&lt;int&gt;, so Simplified() on any of them gives a parameterless
            /// event for subscribers that ignore the value.
            /// </summary>
            public static class Stack
            {
                public static Event<int> OnCoinEarned = new Event<int>(); //<- score
                public static Event<int> OnStackPlatform = new Event<int>(); //<- score
                public static Event<int> OnStackPerfect = new Event<int>(); //<- score
            }
            
        }
        #endregion
    }
}
