/*
 * Holds a small generic value wrapper and a variant of the chained message switch whose handlers
 * return an IEnumerator. SwitchMessageC matches a message type plus argument count and types
 * exactly as SwitchMessage does. The first matching Case, or else the Default, stores its
 * enumerator in coroutine. Nothing here runs or advances that enumerator, so the caller must; when
 * nothing matches and no Default is chained, coroutine stays null.
 */
using System;
using System.Collections;

namespace jalriNor.Cs
{
    /// <summary>
    /// Mutable box around one value of type T; value is public and can be replaced.
    /// </summary>
    public class SWValue<T>
    {
        public T value;
        public SWValue(T v)
        {
            value = v;
        }
    }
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
    public class SwitchMessageC<TMessageType>
        where TMessageType : IComparable
    {
        public bool handled;
        public TMessageType messageType;
        public object[] messages;
        /// <summary>
        /// Calling func only produces the enumerator; for an iterator method, its body does not
        /// start until something calls MoveNext on it.
        /// </summary>
        public IEnumerator coroutine;

        public SwitchMessageC(TMessageType messageType, params object[] messages)
        {
            this.messageType = messageType;
            this.messages = messages;
        }

        /// <summary>
        /// Static with its own type parameter, so a call names the class with some type argument
        /// and On with the real one.
        /// </summary>
        public static SwitchMessageC<T0> On<T0>(T0 messageType, params object[] messages)
            where T0 : IComparable
        {
            return new SwitchMessageC<T0>(messageType, messages);
        }

        public SwitchMessageC<TMessageType> Case(TMessageType messageType, Func<IEnumerator> func)
        {
            // Zero-argument case: matches only when On got no arguments beyond the type. A lone
            // null argument leaves messages null and matches nothing here.
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 0)
            {
                handled = true;
                coroutine = func();
            }
            return this;
        }

        public SwitchMessageC<TMessageType> Case<T1>(TMessageType messageType, Func<T1, IEnumerator> func)
        {
            // A null argument fails the is test, so it matches no typed case.
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 1 &&
                messages[0] is T1)
            {
                handled = true;
                coroutine = func((T1)messages[0]);
            }
            return this;
        }

        public SwitchMessageC<TMessageType> Case<T1, T2>(TMessageType messageType, Func<T1, T2, IEnumerator> func)
        {
            // Arguments are checked by position, each against its own type.
            if (!handled &&
                this.messageType.CompareTo(messageType) == 0 &&
                messages != null &&
                messages.Length == 2 &&
                messages[0] is T1 &&
                messages[1] is T2)
            {
                handled = true;
                coroutine = func((T1)messages[0], (T2)messages[1]);
            }
            return this;
        }

        public SwitchMessageC<TMessageType> Case<T1, T2, T3>(TMessageType messageType, Func<T1, T2, T3, IEnumerator> func)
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
                coroutine = func((T1)messages[0], (T2)messages[1], (T3)messages[2]);
            }
            return this;
        }

        public SwitchMessageC<TMessageType> Case<T1, T2, T3, T4>(TMessageType messageType, Func<T1, T2, T3, T4, IEnumerator> func)
        {
            // Four arguments is the largest count any Case accepts.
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
                coroutine = func((T1)messages[0], (T2)messages[1], (T3)messages[2], (T4)messages[3]);
            }
            return this;
        }

        /// <summary>
        /// Last resort; because it sets handled, any Case chained after it never runs.
        /// </summary>
        public SwitchMessageC<TMessageType> Default(Func<IEnumerator> func)
        {
            if (!handled)
            {
                handled = true;
                coroutine = func();
            }
            return this;
        }
    }

}
