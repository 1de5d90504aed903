/*
 * Runs a set of components' lifecycle hooks in an explicit order instead of Unity's own script
 * order. Subclasses of AbsOrderMonoBehaviour put their logic in the Order hooks, which Unity does
 * not call by name. OrderMonoBehaviourManager receives Unity's Awake, Start, Update, LateUpdate
 * and OnDestroy messages and forwards each one to every entry of its list, from index 0 upward.
 * The list index is the order, so Register, Unregister and ChangeOrder reshape the sequence, and
 * entries that are null or destroyed are skipped. TestOrder is a sample subclass whose hooks pass
 * the GameObject name and the hook name to Logger.D.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Devs;
using jalriNor.Unity;
using Logger = jalriNor.Devs.Logger;

/// <summary>
/// Base for components whose lifecycle work is driven by the manager, so its Order hooks run only
/// while it sits in the manager's list.
/// </summary>
public abstract class AbsOrderMonoBehaviour: MonoBehaviour
{
    public abstract void OrderAwake();
    public abstract void OrderStart();
    /// <summary>
    /// Called from the manager's Update once per frame, for each time the component appears in the
    /// list.
    /// </summary>
    public abstract void OrderUpdate();
    public abstract void OrderLateUpdate();
    public abstract void OrderOnDestroy();
}

/// <summary>
/// 顺序MonoBehaviour管理器
/// </summary>
public class OrderMonoBehaviourManager : SingletonScript<OrderMonoBehaviourManager>
{

    /// <summary> 顺序MonoBehavior列表 </summary>
    public List<AbsOrderMonoBehaviour> orderMonoBehaviours;

    /// <summary>
    /// Appends at the end, so the component runs after everything already registered; a component
    /// already in the list keeps its current position.
    /// </summary>
    public void Register(AbsOrderMonoBehaviour orderMonoBehaviour)
    {
        if (!orderMonoBehaviours.Contains(orderMonoBehaviour))
        {
            orderMonoBehaviours.Add(orderMonoBehaviour);
        }
    }

    /// <summary>
    /// Inserts at index order and shifts that entry and all later ones back by one. List.Insert
    /// throws ArgumentOutOfRangeException when order is below 0 or above Count, so valid values run
    /// from 0 to Count inclusive. An already registered component is left where it is, which is why
    /// ChangeOrder removes it first.
    /// </summary>
    public void Register(AbsOrderMonoBehaviour orderMonoBehaviour, int order)
    {
        if (!orderMonoBehaviours.Contains(orderMonoBehaviour))
        {
            orderMonoBehaviours.Insert(order, orderMonoBehaviour);
        }
    }

    public void Unregister(AbsOrderMonoBehaviour orderMonoBehaviour)
    {
        // Removes only the first occurrence; a component that is not in the list is ignored.
        orderMonoBehaviours.Remove(orderMonoBehaviour);
    }

    public int GetOrder(AbsOrderMonoBehaviour orderMonoBehaviour)
    {
        // Returns -1 when the component isn't registered.
        return orderMonoBehaviours.IndexOf(orderMonoBehaviour);
    }

    public AbsOrderMonoBehaviour GetItem(int order)
    {
        // An out-of-range index yields null instead of throwing.
        return (order >= 0 && order < orderMonoBehaviours.Count) ? orderMonoBehaviours[order] : null;
    }

    /// <summary>
    /// The target index applies to the list after removal: in [A,B,C], moving A to 2 first gives
    /// [B,C], then inserting at 2 gives [B,C,A].
    /// </summary>
    public void ChangeOrder(AbsOrderMonoBehaviour orderMonoBehaviour, int order)
    {
        Unregister(orderMonoBehaviour);
        Register(orderMonoBehaviour, order);
    }

    public void ChangeOrder(int from, int to)
    {
        // from is read through GetItem, so an out-of-range from yields null rather than an
        // exception.
        var orderMonoBehaviour = GetItem(from);
        Unregister(orderMonoBehaviour);
        Register(orderMonoBehaviour, to);
    }

    #region MonoBehaviour 函数

    /// <summary>
    /// MonoBehaviour.Awake Function.
    /// </summary>
    public override void Awake()
    {
        // Lets the base class run its own Awake before any hook is forwarded.
        base.Awake();
        // Every forwarder tolerates a list that was never assigned.
        if (orderMonoBehaviours != null)
        {
            // Count is re-read on each pass of the loop, so a component appended from inside a
            // hook is still called in the same pass.
            for (int i = 0; i < orderMonoBehaviours.Count; i++)
            {
                var orderMonoBehaviour = orderMonoBehaviours[i];
                // UnityEngine.Object overloads ==, so this check also skips components that have
                // been destroyed but still sit in the list.
                if (orderMonoBehaviour != null)
                {
                    orderMonoBehaviour.OrderAwake();
                }
            }
        }
    }

    /// <summary>
    /// MonoBehaviour.Start Function.
    /// </summary>
    public void Start()
    {
        if (orderMonoBehaviours != null)
        {
            for (int i = 0; i < orderMonoBehaviours.Count; i++)
            {
                var orderMonoBehaviour = orderMonoBehaviours[i];
                if (orderMonoBehaviour != null)
                {
                    orderMonoBehaviour.OrderStart();
                }
            }
        }
    }

    /// <summary>
    ///  MonoBehaviour.Update Function.
    /// </summary>
    public void Update()
    {
        if (orderMonoBehaviours != null)
        {
            for (int i = 0; i < orderMonoBehaviours.Count; i++)
            {
                var orderMonoBehaviour = orderMonoBehaviours[i];
                if (orderMonoBehaviour != null)
                {
                    orderMonoBehaviour.OrderUpdate();
                }
            }
        }
    }

    /// <summary>
    /// MonoBehaviour.LateUpdate Function.
    /// </summary>
    public void LateUpdate()
    {
        if (orderMonoBehaviours != null)
        {
            for (int i = 0; i < orderMonoBehaviours.Count; i++)
            {
                var orderMonoBehaviour = orderMonoBehaviours[i];
                if (orderMonoBehaviour != null)
                {
                    orderMonoBehaviour.OrderLateUpdate();
                }
            }
        }
    }

    /// <summary>
    ///  MonoBehaviour.OnDestroy Function.
    /// </summary>
    public void OnDestroy()
    {
        // Forwards in the same front-to-back order as the other hooks when the manager itself is
        // destroyed.
        if (orderMonoBehaviours != null)
        {
            for (int i = 0; i < orderMonoBehaviours.Count; i++)
            {
                var orderMonoBehaviour = orderMonoBehaviours[i];
                if (orderMonoBehaviour != null)
                {
                    orderMonoBehaviour.OrderOnDestroy();
                }
            }
        }
    }

    #endregion
}

/// <summary>
/// Sample subclass: each hook passes Logger.D a string built from its GameObject name and the hook
/// name, once per forwarded call.
/// </summary>
public class TestOrder : AbsOrderMonoBehaviour
{
    public override void OrderAwake()
    {
        Logger.D(gameObject.name+":TestOrder OrderAwake");
    }
    public override void OrderStart()
    {
        Logger.D(gameObject.name +"TestOrder OrderStart");
    }
    public override void OrderUpdate()
    {
        Logger.D(gameObject.name + "TestOrder OrderUpdate");
    }
    public override void OrderLateUpdate()
    {
        Logger.D(gameObject.name + "TestOrder OrderLateUpdate");
    }
    public override void OrderOnDestroy()
    {
        Logger.D(gameObject.name + "TestOrder OrderOnDestroy");
    }
}
