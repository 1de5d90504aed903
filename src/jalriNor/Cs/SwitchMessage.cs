/*
 * Implements a chained switch over a message type plus loosely typed arguments. On builds an
 * instance, and each Case checks three things: that the type compares equal, that the argument
 * count matches the delegate's parameter count, and that each argument is of its declared type.
 * The first matching Case runs its delegate, and the handled flag turns every later Case and
 * Default into a no-op, so chain order sets priority and Default belongs last. Func cases store
 * their return value in result, which stays null when an Action case matches or when nothing
 * matches.
 */
using System;

namespace jalriNor.Cs
{
    /// <summary>
    /// 泛型选择消息
    /// 可匹配指定类型的消息类型
    /// 
    /// 使用方法：
    /// SwitchMessage.On(a,b).Case(x,()=>{}).Case(y,()=>{}).Default(()=>{});
    /// 会匹配消息a和变长参数b匹配，如果匹配到对应的x方法会处理。如果没有匹配到对应的
    /// y方法会处理。如果都没有匹配到默认方法会处理。
    /// </summary>
    /// <typeparam name="TMessageType"></typeparam>
    /// <typeparam name="TResult"></typeparam>
    public class SwitchMessage<TMessageType, TResult>
        where TMessageType : IComparable
        where TResult : class
    {
        /// <summary>
        /// Set by the first matching Case or Default and never cleared, so one instance dispatches
        /// at most once.
        /// </summary>
        public bool handled;
        public TMessageType messageType;
        /// <summary>
        /// A single null passed as the params argument binds as the array itself and leaves this
        /// null, so no Case matches and only Default runs.
        /// </summary>
        public object[] messages;
        /// <summary>
        /// Filled only by Func-based cases and Default; null otherwise.
        /// </summary>
        public TResult result;
        public SwitchMessage(TMessageType messageType, params object[] messages)
        {
            this.messageType = messageType;
            this.messages = messages;
            // TResult is constrained to class, so null marks that there is no result.
            this.result = null;
        }

        /// <summary>
        /// On has its own type parameters, unrelated to the class's, so a call names the class with
        /// some type arguments and On with the real ones; it returns SwitchMessage&lt;T0, T1&gt;.
        /// </summary>
        public static SwitchMessage<T0, T1> On<T0, T1>(T0 messageType, params object[] messages)
            where T0 : IComparable
            where T1 : class
        {
            return new SwitchMessage<T0, T1>(messageType, messages);
        }

        public SwitchMessage<TMessageType, TResult> Case(TMessageType messageType, Action action)
        {
            // Equality means CompareTo returns 0. A zero-argument case matches only an empty
            // messages array, that is, On called with the type alone.
            if (!handled && 
                this.messageType.CompareTo(messageType)==0 &&
                messages!=null &&
                messages.Length == 0)
            {
                handled = true;
                action();
            }
            return this;
        }

        /// <summary>
        /// Same match rule as the Action overload, with the return value kept in result.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case(TMessageType messageType, Func<TResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 0)
            {
                handled = true;
                result = func();
            }
            return this;
        }

        /// <summary>
        /// Lets the delegate return any type; as TResult turns a value that isn't a TResult into
        /// null.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<FResult>(TMessageType messageType, Func<FResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 0)
            {
                handled = true;
                result = func() as TResult;
            }
            return this;
        }

        /// <summary>
        /// One-argument cases need exactly one argument. The is test fails for null, so a null
        /// argument matches no typed case.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1>(TMessageType messageType, Action<T1> action)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 1&&
                messages[0] is T1)
            {
                handled = true;
                action((T1)messages[0]);
            }
            return this;
        }

        /// <summary>
        /// Matches like the Action form and stores the delegate's TResult directly.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1>(TMessageType messageType, Func<T1, TResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 1 &&
                messages[0] is T1)
            {
                handled = true;
                result = func((T1)messages[0]);
            }
            return this;
        }

        /// <summary>
        /// result gets the return value only if it is a TResult, and null otherwise.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, FResult>(TMessageType messageType, Func<T1, FResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 1 &&
                messages[0] is T1)
            {
                handled = true;
                result = func((T1)messages[0]) as TResult;
            }
            return this;
        }

        /// <summary>
        /// Arguments are tested by position, so On(t, 1, "x") matches Case&lt;int, string&gt; but
        /// not Case&lt;string, int&gt;.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2>(TMessageType messageType, Action<T1, T2> action)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 2 &&
                messages[0] is T1 &&
                messages[1] is T2)
            {
                handled = true;
                action((T1)messages[0], (T2)messages[1]);
            }
            return this;
        }

        /// <summary>
        /// Two-argument match with the return value stored in result.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2>(TMessageType messageType, Func<T1, T2, TResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 2 &&
                messages[0] is T1 &&
                messages[1] is T2)
            {
                handled = true;
                result = func((T1)messages[0], (T2)messages[1]);
            }
            return this;
        }

        /// <summary>
        /// Two-argument match whose return value passes through as TResult and becomes null if it
        /// has another type.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, FResult>(TMessageType messageType, Func<T1, T2, FResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 2 &&
                messages[0] is T1 &&
                messages[1] is T2)
            {
                handled = true;
                result = func((T1)messages[0], (T2)messages[1]) as TResult;
            }
            return this;
        }

        /// <summary>
        /// Needs exactly three arguments of the given types, in order.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, T3>(TMessageType messageType, Action<T1, T2, T3> action)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 3 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3)
            {
                handled = true;
                action((T1)messages[0], (T2)messages[1], (T3)messages[2]);
            }
            return this;
        }

        /// <summary>
        /// Three-argument match with the return value stored in result.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, T3>(TMessageType messageType, Func<T1, T2, T3, TResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 3 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3)
            {
                handled = true;
                result = func((T1)messages[0], (T2)messages[1], (T3)messages[2]);
            }
            return this;
        }

        /// <summary>
        /// Three-argument match; a return value that isn't a TResult becomes null.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, T3, FResult>(TMessageType messageType, Func<T1, T2, T3, FResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 3 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3)
            {
                handled = true;
                result = func((T1)messages[0], (T2)messages[1], (T3)messages[2]) as TResult;
            }
            return this;
        }

        /// <summary>
        /// Needs exactly four arguments of the given types, in order; this is the largest count
        /// supported.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, T3, T4>(TMessageType messageType, Action<T1, T2, T3, T4> action)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 4 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3 &&
                messages[3] is T4)
            {
                handled = true;
                action((T1)messages[0], (T2)messages[1], (T3)messages[2],(T4)messages[3]);
            }
            return this;
        }

        /// <summary>
        /// Four-argument match with the return value stored in result.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, T3, T4>(TMessageType messageType, Func<T1, T2, T3, T4,TResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 4 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3 &&
                messages[3] is T4)
            {
                handled = true;
                result = func((T1)messages[0], (T2)messages[1], (T3)messages[2], (T4)messages[3]);
            }
            return this;
        }

        /// <summary>
        /// Four-argument match; a return value that isn't a TResult becomes null.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Case<T1, T2, T3, T4,FResult>(TMessageType messageType, Func<T1, T2, T3, T4, FResult> func)
        {
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 4 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3 &&
                messages[3] is T4)
            {
                handled = true;
                result = func((T1)messages[0], (T2)messages[1], (T3)messages[2], (T4)messages[3]) as TResult;
            }
            return this;
        }

        /// <summary>
        /// Runs only if no earlier link matched; because it sets handled, any Case chained after it
        /// never runs.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Default(Action action) 
        {
            if (!handled)
            {
                handled = true;
                action();
            }
            return this;
        }

        /// <summary>
        /// Stores the fallback value in result.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Default(Func<TResult> func)
        {
            if (!handled)
            {
                handled = true;
                result = func();
            }
            return this;
        }

        /// <summary>
        /// A return value that isn't a TResult becomes null through as, just as in the FResult
        /// cases.
        /// </summary>
        public SwitchMessage<TMessageType, TResult> Default<FResult>(Func<FResult> func)
        {
            if (!handled)
            {
                handled = true;
                result = func() as TResult;
            }
            return this;
        }
    }
}
