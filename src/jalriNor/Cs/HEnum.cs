/*
 * Builds enum-like members that can be declared anywhere, by recording every constructed HEnum in
 * static shared state. sMembers keeps all members in creation order, and sHashTable maps each
 * Value to the first member registered with it. Values count up from a static counter, and the
 * (name, value) constructor moves that counter so later automatic members continue after it.
 * Equality, comparison and the operators all go by Value, and the explicit int conversion either
 * reuses a registered member or creates and registers a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace jalriNor.Cs
{
    /// <summary>
    /// 可扩展的枚举类型
    /// </summary>
    public class HEnum : IComparable<HEnum>,IEquatable<HEnum>
    {
        //会自动计数的成员的计数器
        static int sCounter = -1;
        /// <summary>
        /// 用Hashtable存储每个成员
        /// </summary>
        public static Hashtable sHashTable = new Hashtable();

        /// <summary>
        /// Holds every constructed member in construction order, including duplicates by Value;
        /// ForEach walks this list.
        /// </summary>
        public static List<HEnum> sMembers = new List<HEnum>();

        public string Name { get; set; }

        /// <summary>
        /// 支持外部访问
        /// </summary>
        public int Value { get; set; }


        /// <summary>
        /// 成员的构造方法
        /// </summary>
        /// <param name="name"></param>
        public HEnum(string name)
        {
            Name = name;
            // Pre-increment from -1 gives the first automatic member Value 0, the next one 1, and
            // so on.
            Value = ++sCounter;
            sMembers.Add(this);
            // A Value already in the table keeps its first owner; a later member with the same
            // Value is listed in sMembers but is not found by Value.
            if (!sHashTable.ContainsKey(Value))
            {
                sHashTable.Add(Value, this);
            }
        }

        /// <summary>
        /// The chained constructor has already taken the next automatic value, and this body undoes
        /// that. After new HEnum("A") gets 0, new HEnum("B", 10) first takes 1, drops its own table
        /// entry for 1, becomes 10 and sets the counter to 10, so new HEnum("C") then gets 11.
        /// </summary>
        public HEnum(string name, int value) : this(name)
        {
            // Removes the entry only if this instance owns it, so an earlier member that already
            // held the automatic value is not evicted.
            if (ReferenceEquals(sHashTable[Value], this)) sHashTable.Remove(Value);
            Value = value;
            sCounter = value;
            if (!sHashTable.ContainsKey(Value)) sHashTable.Add(Value, this);
        }

        /// <summary>
        /// 重写到字符串方法
        /// 枚举,可以用枚举的字符串.输出到显示对象上
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name.ToString();
        }

        public static void ForEach(Action<HEnum> action)
        {
            // The action must not construct HEnum members, because that adds to sMembers during
            // this foreach and List enumeration then throws InvalidOperationException.
            foreach (HEnum hEnum in sMembers)
            {
                action(hEnum);
            }
        }

        //实现比较接口
        public int CompareTo(HEnum other)
        {
            return Value.CompareTo(other.Value);
        }

        public bool Equals(HEnum other)
        {
            // Null gives false; different instances with the same Value are equal.
            return !ReferenceEquals(other, null) && Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is HEnum))
            {
                return false;
            };
            return Value == ((HEnum) obj).Value;
        }
        public override int GetHashCode()
        {
            // Looks up the member registered for this Value. When its Name matches, this object's
            // default hash is used; otherwise the registered member's hash is returned, so an
            // equal member with another name hashes like the registered one.
            HEnum h = (HEnum)sHashTable[Value];
            if(h.Name == Name)
            {
                return base.GetHashCode();
            }
            else
            {
                return h.GetHashCode();
            }
        }

        //显示示转换
        public static explicit operator HEnum(int i)
        {
            //先在字典里面找，如果没找着才新创建个实例
            if (sHashTable.ContainsKey(i))
            {
                // An existing member is returned as is, so (HEnum)0 after new HEnum("A") yields A.
                // An unknown int creates a member named after the number, which also moves the
                // automatic counter to that number.
                return (HEnum) sHashTable[i];
            }
            //如果没有
            return new HEnum(i.ToString(),i);
        }

        //显示转换到int类型的方法
        public static explicit operator int(HEnum e)
        {
            return e.Value;
        }

        public static bool operator !=(HEnum e1, HEnum e2)
        {
            return !(e1 == e2);
        }

        public static bool operator <(HEnum e1, HEnum e2)
        {
            return e1.Value < e2.Value;
        }

        public static bool operator <=(HEnum e1, HEnum e2)
        {
            return e1.Value <= e2.Value;
        }

        public static bool operator ==(HEnum e1, HEnum e2)
        {
            // Two nulls are equal. Only a null left side is handled here; a null right side
            // reaches Equals, which returns false.
            return ReferenceEquals(e1, null) ? ReferenceEquals(e2, null) : e1.Equals(e2);
        }

        public static bool operator >(HEnum e1, HEnum e2)
        {
            return e1.Value > e2.Value;
        }

        public static bool operator >=(HEnum e1, HEnum e2)
        {
            return e1.Value >= e2.Value;
        }
    }
}
