/*
 * Provides chained switches that choose a branch by the runtime types of the given values alone,
 * with no message type. SwitchType<TResult> runs the first Case whose delegate's parameter count
 * equals the number of values and whose parameter types match each value. It stores any return
 * value in result and then ignores every later Case and Default through handled. SwitchTypeC does
 * the same for delegates returning IEnumerator, storing the enumerator in coroutine for the caller
 * to run.
 */
using System;
using System.Collections.Generic;
using System.Collections;
namespace jalriNor.Cs
{
    /// <summary>
    /// 可以带多个参数，并且process可以有返回值的多分支选择
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    public sealed class SwitchType<TResult>
    {
        /// <summary>
        /// Becomes true at the first match and is never reset.
        /// </summary>
        private bool handled = false;
        /// <summary>
        /// Null when On gets a single null argument, since that binds as the params array; then
        /// only Default can run.
        /// </summary>
        private object[] messages;

        /// <summary>
        /// Starts as default(TResult), such as 0 for int, and stays that way when an Action case
        /// matches.
        /// </summary>
        public TResult result;

        public SwitchType(params object[] messages)
        {
            this.messages = messages;
            this.result = default(TResult);
        }

        /// <summary>
        /// On is static on a generic class, so callers name the class with some type argument; the
        /// returned switch uses T0, not the class's TResult, as its result type.
        /// </summary>
        public static SwitchType<T0> On<T0>(params object[] values)
        {
            return new SwitchType<T0>(values);
        }

        /// <summary>
        /// Gives an int result type when none is named.
        /// </summary>
        public static SwitchType<int> On(params object[] values)
        {
            return new SwitchType<int>(values);
        }

        /// <summary>
        /// There is no zero-argument Case, so an On call with no values reaches only Default.
        /// </summary>
        public SwitchType<TResult> Case<T1>(Action<T1> action)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 1 &&
                messages[0] is T1)
            {
                handled = true;
                action((T1)messages[0]);
            }
            return this;
        }


        /// <summary>
        /// Stores the delegate's TResult directly, with no conversion.
        /// </summary>
        public SwitchType<TResult> Case<T1>(Func<T1, TResult> func)
        {
            if (!handled &&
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
        /// Converts the return value with Convert.ChangeType, which needs IConvertible values.
        /// Returning 5L into an int switch gives 5 and "12" gives 12, but a non-convertible object
        /// of another type throws InvalidCastException and 5000000000L into int throws
        /// OverflowException.
        /// </summary>
        public SwitchType<TResult> Case<T1, FResult>(Func<T1, FResult> func)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 1 &&
                messages[0] is T1)
            {
                handled = true;
                var fresult = func((T1)messages[0]);
                // A null return converts to null for a reference TResult but throws
                // InvalidCastException for a value-type TResult such as int.
                result = (TResult)Convert.ChangeType(fresult, typeof(TResult));
            }
            return this;
        }

        /// <summary>
        /// Values are matched by position, so On(1, "a") matches Case&lt;int, string&gt; but not
        /// Case&lt;string, int&gt;, and a null value fails every is test.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2>(Action<T1, T2> action)
        {
            if (!handled &&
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
        /// Return value is stored directly, with no conversion.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2>(Func<T1, T2, TResult> func)
        {
            if (!handled &&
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
        /// Same conversion rules as the one-argument FResult case.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2, FResult>(Func<T1, T2, FResult> func)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 2 &&
                messages[0] is T1 &&
                messages[1] is T2)
            {
                handled = true;
                FResult fresult = func((T1)messages[0], (T2)messages[1]);
                result = (TResult)Convert.ChangeType(fresult, typeof(TResult));
            }
            return this;
        }

        /// <summary>
        /// Needs exactly three values of the given types, in order.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2, T3>(Action<T1, T2, T3> action)
        {
            if (!handled &&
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

        public SwitchType<TResult> Case<T1, T2, T3>(Func<T1, T2, T3, TResult> func)
        {
            if (!handled &&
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
        /// Three-value match whose return value goes through Convert.ChangeType and can throw like
        /// the other FResult cases.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2, T3, FResult>(Func<T1, T2, T3, FResult> func)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 3 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3)
            {
                handled = true;
                FResult fresult = func((T1)messages[0], (T2)messages[1], (T3)messages[2]);
                result = (TResult)Convert.ChangeType(fresult, typeof(TResult));
            }
            return this;
        }

        /// <summary>
        /// Four values is the largest count any Case accepts.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 4 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3 &&
                messages[3] is T4)
            {
                handled = true;
                action((T1)messages[0], (T2)messages[1], (T3)messages[2], (T4)messages[3]);
            }
            return this;
        }

        public SwitchType<TResult> Case<T1, T2, T3, T4>(Func<T1, T2, T3, T4, TResult> func)
        {
            if (!handled &&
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
        /// Four-value match with the same ChangeType conversion and failure cases.
        /// </summary>
        public SwitchType<TResult> Case<T1, T2, T3, T4, FResult>(Func<T1, T2, T3, T4, FResult> func)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 4 &&
                messages[0] is T1 &&
                messages[1] is T2 &&
                messages[2] is T3 &&
                messages[3] is T4)
            {
                handled = true;
                var fresult = func((T1)messages[0], (T2)messages[1], (T3)messages[2], (T4)messages[3]);
                result = (TResult)Convert.ChangeType(fresult, typeof(TResult));
            }
            return this;
        }

        /// <summary>
        /// Runs only if nothing matched earlier and leaves result unchanged.
        /// </summary>
        public SwitchType<TResult> Default(Action action)
        {
            if (!handled)
            {
                handled = true;
                action();
            }
            return this;
        }

        /// <summary>
        /// Stores the fallback directly.
        /// </summary>
        public SwitchType<TResult> Default(Func<TResult> func)
        {
            if (!handled)
            {
                handled = true;
                result = func();
            }
            return this;
        }

        /// <summary>
        /// The fallback is converted with Convert.ChangeType, so it can throw just as the FResult
        /// cases do.
        /// </summary>
        public SwitchType<TResult> Default<FResult>(Func<FResult> func)
        {
            if (!handled)
            {
                handled = true;
                var fresult = func();
                result = (TResult)Convert.ChangeType(fresult, typeof(TResult));
            }
            return this;
        }
    }

    /// <summary>
    /// 可以带多个参数，并且process可以有返回值的多分支选择
    /// </summary>
    public sealed class SwitchTypeC
    {
        private bool handled = false;
        private object[] messages;
        /// <summary>
        /// Null until a Case or Default matches; calling func only creates the enumerator, which
        /// the caller must advance.
        /// </summary>
        public IEnumerator coroutine;

        public SwitchTypeC(params object[] messages)
        {
            this.messages = messages;
        }

        /// <summary>
        /// The class is not generic, so SwitchTypeC.On(...) can be called directly.
        /// </summary>
        public static SwitchTypeC On(params object[] values)
        {
            return new SwitchTypeC(values);
        }


        /// <summary>
        /// Matches only when On got no values; a lone null value leaves messages null and matches
        /// nothing.
        /// </summary>
        public SwitchTypeC Case(Func<IEnumerator> func)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 0)
            {
                handled = true;
                coroutine = func();
            }
            return this;
        }

        /// <summary>
        /// A null value fails the is test, so it matches no typed case.
        /// </summary>
        public SwitchTypeC Case<T1>(Func<T1, IEnumerator> func)
        {
            if (!handled &&
                messages != null &&
                messages.Length == 1 &&
                messages[0] is T1)
            {
                handled = true;
                coroutine = func((T1)messages[0]);
            }
            return this;
        }

        public SwitchTypeC Case<T1, T2>(Func<T1, T2, IEnumerator> func)
        {
            if (!handled &&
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

        public SwitchTypeC Case<T1, T2, T3>(Func<T1, T2, T3, IEnumerator> func)
        {
            if (!handled &&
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

        public SwitchTypeC Case<T1, T2, T3, T4>(Func<T1, T2, T3, T4, IEnumerator> func)
        {
            if (!handled &&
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
        /// FResult appears in no parameter, so it cannot be inferred and callers must name it, as
        /// in Default&lt;object&gt;(...); it is otherwise unused.
        /// </summary>
        public SwitchTypeC Default<FResult>(Func<IEnumerator> func)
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
