/*
 * Subscribes handlers to events named by string through reflection, while holding the subscriber
 * only weakly. AddHandler wraps the callback's target in a WeakReference and keeps its MethodInfo,
 * and the event is given the wrapper's HandleEvent. Each raise rebuilds a delegate on the live
 * target, or unsubscribes the wrapper once the target is collected. RemoveHandler gets the
 * invocation list from the Observable types or from the event's backing field, then removes direct
 * matches and wrappers for the same target and method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using System.Diagnostics;

namespace BaseUtil.Net
{
    /// <summary>
    /// WeakEventHandler
    /// </summary>
    public static class WeakEventHandler
    {
        #region EventHandler基本用法
        /// <summary>
        /// source.EventName += callback
        /// </summary>
        public static void AddHandler(object source, string eventName, EventHandler callback)
        {
            // Type.GetEvent(string) finds public events only, so a non-public event name throws
            // here.
            EventInfo eventInfo = source.GetType().GetEvent(eventName);
            if (eventInfo == null)
                throw new ArgumentException(string.Format("No event {0} in {1}", eventName, source.GetType().Name));
            DummyWeakEventHandler dummyWeakEventHandler = new DummyWeakEventHandler(source, eventInfo, OnlyValidHandler(callback));
            // The wrapper is added as a plain EventHandler, so this overload fits events declared
            // with exactly that delegate type.
            eventInfo.AddEventHandler(source, new EventHandler(dummyWeakEventHandler.HandleEvent));
        }

        /// <summary>
        /// 这种方式比较灵活，
        /// 不过麻烦一点，
        /// 你得准确的写出事件的参数类型，
        /// </summary>
        public static void AddHandler<TEventArgs>(object source, string eventName, EventHandler<TEventArgs> callback)
        {
            EventInfo eventInfo = source.GetType().GetEvent(eventName);
            if (eventInfo == null)
                throw new ArgumentException(string.Format("No event {0} in {1}", eventName, source.GetType().Name));
            DummyWeakEventHandler<TEventArgs> dummyWeakEventHandler = new DummyWeakEventHandler<TEventArgs>(source, eventInfo, OnlyValidHandler(callback));
            // Binding HandleEvent to the event's own delegate type lets this overload serve custom
            // delegate types whose signature matches (object, TEventArgs).
            eventInfo.AddEventHandler(source, Delegate.CreateDelegate(eventInfo.EventHandlerType, dummyWeakEventHandler, "HandleEvent"));
        }

        /// <summary>
        /// source.EventName -= callback
        /// </summary>
        public static void RemoveHandler(object source, string eventName, EventHandler callback)
        {
            DoRemoveHandler(source, eventName, callback);
        }

        /// <summary>
        /// source.EventName -= callback
        /// </summary>
        public static void RemoveHandler<TEventArgs>(object source, string eventName, EventHandler<TEventArgs> callback)
        {
            DoRemoveHandler(source, eventName, callback);
        }

        private static void DoRemoveHandler(object source, string eventName, Delegate callback)
        {
            Debug.Assert(true);
            IEnumerable<Delegate> invocationList;
            Type sourceType = source.GetType();
            // For these types, the list is read through a GetEventInvocationList(string) method
            // found by reflection among their public or non-public instance methods.
            if (sourceType.IsKindOfGenericTypeOf(typeof(ObservableValue<>)) ||
                sourceType.IsKindOfGenericTypeOf(typeof(ObservableList<>)) ||
                sourceType.IsKindOfGenericTypeOf(typeof(ObservableDictionary<,>)))
            {
                /// 使用类型良好的方式访问ObservableValue/ObservableList/ObservableDictionary的接口
                MethodInfo method = sourceType.GetMethod("GetEventInvocationList",
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                    null,
                    new Type[] { typeof(string) }, null);
                if (method == null)
                    throw new ArgumentException(string.Format("Cannot find {0}(string) in {1}", "GetEventInvocationList", sourceType.Name));
                invocationList = (IEnumerable<Delegate>)method.Invoke(source, new object[] { eventName });
            }
            else
            {
                /// 反射普通事件
                FieldInfo field = sourceType.GetField(eventName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                // A field-like event keeps its delegate in an instance field of the same name.
                // Events with custom accessors, or static events, have no such field and end up
                // here.
                if (field == null)
                    throw new ArgumentException(string.Format("Cannot find field for event {0} in {1}, is that static or forwarded event?", eventName, sourceType.Name));

                // An event with no subscribers has a null field, so nothing is removed.
                invocationList = (field.GetValue(source) as Delegate)?.GetInvocationList();
            }

            if (invocationList != null)
            {
                EventInfo eventInfo = sourceType.GetEvent(eventName);
                if (eventInfo == null)
                    throw new ArgumentException(string.Format("{0} is not an event in {1}", eventName, sourceType.Name));
                foreach (Delegate deleg in invocationList)
                {
                    // A subscription matches either as the same delegate by value, or as a wrapper
                    // whose target and method equal the callback's. Every matching entry is
                    // removed, so a callback added more than once is fully detached.
                    if (deleg == callback || (deleg.Target is DummyWeakEventHandlerBase && (deleg.Target as DummyWeakEventHandlerBase).IsSameHandler(callback)))
                    {
                        eventInfo.RemoveEventHandler(source, deleg);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 判断一个Type是不是泛型类型TBase的某个某子类的实例，
        /// 支持递归。
        /// 如果是TBase<TValue>的子类，也应该返回true
        /// 当objType是TBase本身时，返回true
        /// </summary>
        private static bool IsKindOfGenericTypeOf(this Type objType, Type genericBaseType)
        {
            // Walks up the base-class chain and compares open generic definitions. A class
            // deriving from ObservableValue<int> matches typeof(ObservableValue<>); interfaces are
            // not checked.
            for (Type type = objType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == genericBaseType)
                    return true;
            }
            return false;
        }

        private static Delegate OnlyValidHandler(Delegate deleg)
        {
            // A static method has a null target, so the weak reference would look collected and
            // the wrapper would unsubscribe itself on the first raise.
            if (deleg.Target == null)
                throw new ArgumentException("Static method as handler is not supported, please use += syntax instead.");
            // Lambdas and anonymous methods have names containing '<'. A capturing lambda's target
            // is often held only by its delegate, so once weakly referenced it could be collected
            // and the handler would stop firing.
            if (deleg.Method.Name.IndexOf('<') >= 0)
                throw new ArgumentException("Lambda as handler is not supported.");
            return deleg;
        }

        #region DummyWeakEventHandler
        private abstract class DummyWeakEventHandlerBase
        {
            protected readonly WeakReference _targetReference;
            protected readonly MethodInfo _method;
            protected readonly WeakReference _source;
            protected readonly EventInfo _eventInfo;

            protected DummyWeakEventHandlerBase(object source, EventInfo eventInfo, Delegate callback)
            {
                _method = callback.Method;
                // Both references are weak, so the wrapper keeps neither the subscriber nor the
                // source alive.
                _targetReference = new WeakReference(callback.Target);
                _source = new WeakReference(source);
                _eventInfo = eventInfo;
            }

            public bool IsSameHandler(Delegate another)
            {
                // Once the target is collected, this compares null against the callback's target,
                // so a live callback no longer matches.
                return this._targetReference.Target == another.Target && this._method == another.Method;
            }
        }

        /// <summary>
        /// 这个类识别出如何处理弱事件……
        /// </summary>
        private class DummyWeakEventHandler : DummyWeakEventHandlerBase
        {
            public DummyWeakEventHandler(object source, EventInfo eventInfo, Delegate callback)
                : base(source, eventInfo, callback) { }

            public void HandleEvent(object sender, EventArgs e)
            {
                object target = _targetReference.Target;
                if (target != null)
                {
                    // A new delegate is built on every raise; with throwOnBindFailure true, a
                    // method whose signature cannot bind to Action<object, EventArgs> throws here
                    // instead of being skipped.
                    Action<object, EventArgs> handler = Delegate.CreateDelegate(typeof(Action<object, EventArgs>), target, _method, true) as Action<object, EventArgs>;
                    handler?.Invoke(sender, e);
                }
                else
                {
                    object source = _source.Target;
                    if (source != null)
                    {
                        // This new delegate equals the one subscribed, since both have the same
                        // wrapper and method, so the event removes the original entry.
                        _eventInfo.RemoveEventHandler(source, new EventHandler(HandleEvent));
                    }
                }
            }
        }

        /// <summary>
        /// 这个类识别出如何处理弱事件<TEventArgs>……
        /// </summary>
        private class DummyWeakEventHandler<TEventArgs> : DummyWeakEventHandlerBase
        {
            public DummyWeakEventHandler(object source, EventInfo eventInfo, Delegate callback)
                : base(source, eventInfo, callback) { }

            public void HandleEvent(object sender, TEventArgs e)
            {
                object target = _targetReference.Target;
                if (target != null)
                {
                    Action<object, TEventArgs> handler = Delegate.CreateDelegate(typeof(Action<object, TEventArgs>), target, _method, true) as Action<object, TEventArgs>;
                    handler?.Invoke(sender, e);
                }
                else
                {
                    object source = _source.Target;
                    if (source != null)
                    {
                        // It is rebuilt with the event's delegate type so it equals the delegate
                        // added by the generic AddHandler.
                        _eventInfo.RemoveEventHandler(source, Delegate.CreateDelegate(_eventInfo.EventHandlerType, this, "HandleEvent"));
                    }
                }
            }
        }
        #endregion
    }
}
