/*
 * Starts a chain of sample tasks on the shared TaskManager when the component starts, and defines
 * those tasks along with a small typed key–value store. The tasks pass data through string keys.
 * Task1 sets "1" to 111, and Task2 gets "1" and sets "2". Task3 gets "2" across three one-second
 * pauses and then sets "3", Task4 gets "3", and Task5 gets "1". ValueDict keeps a separate
 * dictionary per value type and lets a registered VO<T> take over the reads and writes for a
 * single key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Tasks;
using jalriNor.Commands;

public class TaskTest : MonoBehaviour
{
    private int a = 1;

    private void Start()
    {
        // The submission order lines up with the keys: each Get reads a key that a task earlier in
        // the list sets. For example, Task2 and Task5 both read "1", which the first Task1 sets.
        jalriNor.Cs.Singleton<TaskManager>.Instance.Submit(new Task1(), new Task2(), new ParallelTask(new Task1(), new Task5()), new Task3(), new Task4());
    }
    /// <summary>
    /// A getter/setter pair that ValueDict.Register can place in front of a key, so the value lives
    /// in the object instead of in ValueDict's own dictionary.
    /// </summary>
    public interface VO<T>
    {
        T Get();
        void Set(T value);
    }

    /// <summary>
    /// Holds one int, starting at 1, which makes it usable as a VO&lt;int&gt; in ValueDict.
    /// </summary>
    public class TestVO : VO<int>
    {
        private int a = 1;
        public int Get()
        {
            return a;
        }
        public void Set(int value)
        {
            a = value;
        }
    }

    private void SetA(int value)
    {
        a = value;
    }

    public class TestCommand : AbsCommand
    {
        public override void Execute(Commander commander, object obj)
        {
        }
    }

    public class TestTask : ITask
    {
        protected ITask last;
        protected ITask next;
        protected ITask parent;
        /// <summary>
        /// Calls onStart and then onFinish synchronously, each only if it is non-null, so the task
        /// begins and ends within this one call.
        /// </summary>
        public void Proccess(Action<ITask> onStart, Action<ITask> onFinish)
        {
            if(onStart != null)
                onStart(this);
            if(onFinish != null)
                onFinish(this);
        }

        /// <summary>
        /// Last, Next and Parent only store whatever links the caller assigns; nothing here keeps
        /// them consistent with one another.
        /// </summary>
        public virtual ITask Last
        {
            get
            {
                return last;
            }
            set
            {
                last = value;
            }
        }

        public virtual ITask Next
        {
            get
            {
                return next;
            }
            set
            {
                next = value;
            }
        }

        public virtual ITask Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public T Get<T>(string key)
        {
            throw new NotImplementedException();
        }

        public void Set<T>(string key, T value)
        {
            throw new NotImplementedException();
        }
    }

    public class Task0 : AbsNormalTask
    {
        public override void OnProccess()
        {
        }
    }

    public class Task1 : AbsNormalTask
    {
        public override void OnProccess()
        {
            jalriNor.Devs.Logger.D("Proccess Task1:");
            Set("1", 111);
        }
    }
    public class Task2 : AbsNormalTask
    {
        public override void OnProccess()
        {
            jalriNor.Devs.Logger.D("Proccess Task2:" + Get<int>("1"));
            Set("2", 222);
        }
    }

    public class Task3 : AbsCoroutineTask
    {
        public override IEnumerator OnProccess()
        {
            jalriNor.Devs.Logger.D("Proccess Task3 1:" + Get<int>("2"));
            // Each wait lasts one second, so "3" is set only after the third wait, about three
            // seconds after the first log.
            yield return new WaitForSeconds(1);
            jalriNor.Devs.Logger.D("Proccess Task3 2:" + Get<int>("2"));
            yield return new WaitForSeconds(1);
            jalriNor.Devs.Logger.D("Proccess Task3 3:" + Get<int>("2"));
            yield return new WaitForSeconds(1);
            Set("3", 333);
        }
    }

    public class Task4 : AbsCoroutineTask
    {
        public override IEnumerator OnProccess()
        {
            // Waits two seconds before reading "3".
            yield return new WaitForSeconds(2);
            jalriNor.Devs.Logger.D("Proccess Task4:" + Get<int>("3"));
            Set("4", 444);
        }
    }

    public class Task5 : AbsCoroutineTask
    {
        public override IEnumerator OnProccess()
        {
            yield return new WaitForSeconds(2);
            jalriNor.Devs.Logger.D("Proccess Task4:" + Get<int>("1"));
            Set("5", 555);
        }
    }

    /// <summary>
    /// Typed store: each value type T gets its own string-keyed dictionary, so Set&lt;int&gt;("a",
    /// 1) and Set&lt;string&gt;("a", "x") never collide. The type must match exactly between Set
    /// and Get.
    /// </summary>
    public class ValueDict
    {
        public const string SCALE_ATK = "SCALE_ATK";
        /// <summary>
        /// Maps typeof(T) to a Dictionary&lt;string, T&gt;. The value is held as a non-generic
        /// IDictionary so that a single map can hold every T.
        /// </summary>
        Dictionary<Type, IDictionary> dicts = new Dictionary<Type, IDictionary>();
        /// <summary>
        /// Maps typeof(T) to a Dictionary&lt;string, VO&lt;T&gt;&gt; holding the registered value
        /// objects.
        /// </summary>
        Dictionary<Type, IDictionary> voDicts = new Dictionary<Type, IDictionary>();

        public ValueDict()
        {

        }
        /// <summary>
        /// A registered VO wins over the plain dictionary. For example, after
        /// Register&lt;int&gt;("x", new TestVO()), calling Set&lt;int&gt;("x", 5) stores 5 inside
        /// the TestVO and leaves the plain int dictionary untouched.
        /// </summary>
        public void Set<T>(string key, T value)
        {
            var voDict = GetVODict<T>();
            VO<T> vo = null;
            if (voDict.TryGetValue(key, out vo))
            {
                vo.Set(value);
            }
            else
            {
                var dict = GetDict<T>();
                // The indexer adds a new key or overwrites an existing one.
                dict[key] = value;
            }

        }

        /// <summary>
        /// Looks up the key the same way Set does. A key that is neither registered nor set makes
        /// the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public T Get<T>(string key)
        {
            var voDict = GetVODict<T>();
            VO<T> vo = null;
            if (voDict.TryGetValue(key, out vo))
            {
                return vo.Get();
            }
            else
            {
                var dict = GetDict<T>();
                return dict[key];
            }
        }

        /// <summary>
        /// Replaces any VO already registered for the key. An entry stored earlier in the plain
        /// dictionary under that key stays there, but Get and Set no longer reach it.
        /// </summary>
        public void Register<T>(string key, VO<T> vo)
        {
            var voDict = GetVODict<T>();
            voDict[key] = vo;
        }

        /// <summary>
        /// Creates the dictionary the first time it is needed. The "as" cast always matches,
        /// because this method is the only writer to dicts and always stores a
        /// Dictionary&lt;string, T&gt; under typeof(T).
        /// </summary>
        public Dictionary<string, T> GetDict<T>()
        {
            Type type = typeof(T);
            IDictionary dict = null;
            if(dicts.TryGetValue(type, out dict))
            {
                return dict as Dictionary<string, T>;
            }
            dict = new Dictionary<string, T>();
            dicts[type] = dict;
            return dict as Dictionary<string, T>;
        }
        /// <summary>
        /// Same lazy creation as GetDict, but for the per-type VO dictionaries.
        /// </summary>
        public Dictionary<string, VO<T>> GetVODict<T>()
        {
            Type type = typeof(T);
            IDictionary dict = null;
            if (voDicts.TryGetValue(type, out dict))
            {
                return dict as Dictionary<string, VO<T>>;
            }
            dict = new Dictionary<string, VO<T>>();
            voDicts[type] = dict;
            return dict as Dictionary<string, VO<T>>;
        }
    }
}
