/*
 * Keeps a set of named object pools under one scene object and exposes create, delete, lookup,
 * take and return both as public methods and as routed actions. Each pool is a GameObjectRecycle
 * component on its own child GameObject. Pools are found by that child's name, which
 * CreateRecyclePool copies from the source object. The action classes keep the provider passed at
 * registration and unpack their object arrays into calls on it. Pools already in
 * gameObjectRecycles when Awake runs are warmed up there.
 */
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.Legion.Routers;
using jalriNor.Legion.Routers.Action;
using jalriNor.Legion.Routers.Common;

public class ObjectPoolProvider : AbsSingletonScriptProvider<ObjectPoolProvider>
{
    public const string PROVIDER_OBJECTPOOL = "PROVIDER_OBJECTPOOL";
    public const string ACTION_OBJECTPOOL_CREATE = "ACTION_OBJECTPOOL_CREATE";
    public const string ACTION_OBJECTPOOL_DELETE = "ACTION_OBJECTPOOL_DELETE";
    public const string ACTION_OBJECTPOOL_GET = "ACTION_OBJECTPOOL_GET";
    public const string ACTION_OBJECTPOOL_RETAIN = "ACTION_OBJECTPOOL_RETAIN";
    public const string ACTION_OBJECTPOOL_RELEASE = "ACTION_OBJECTPOOL_RELEASE";

    /// <summary>
    /// Holds every pool the provider searches by name. Lookups walk it in order, so when two pools
    /// share a name the first entry wins for get and retain.
    /// </summary>
    public List<GameObjectRecycle> gameObjectRecycles = new List<GameObjectRecycle>();

    public override void Awake() {
        base.Awake();
        // The base Awake runs first, then each pool already in the list is warmed up; pools added
        // later by CreateRecyclePool warm themselves up instead.
        for (int i = 0; i < gameObjectRecycles.Count; i++) {
            GameObjectRecycle gameObjectRecycle = gameObjectRecycles[i];
            gameObjectRecycle.WarmUp();
        }
    }

    protected override void RegisterActions() {
        RegisterAction(ACTION_OBJECTPOOL_CREATE, new CreateRecyclePoolAction(this));
        RegisterAction(ACTION_OBJECTPOOL_DELETE, new DeleteRecyclePoolAction(this));
        RegisterAction(ACTION_OBJECTPOOL_GET, new GetRecyclePoolAction(this));
        RegisterAction(ACTION_OBJECTPOOL_RETAIN, new RetainRecycleAction(this));
        RegisterAction(ACTION_OBJECTPOOL_RELEASE, new ReleaseRecycleAction(this));
    }

    public GameObjectRecycle CreateRecyclePool(GameObject go, int count = 1) {
        // The holder is named after go, so a prefab named Bullet gives a pool found later as
        // "Bullet"; count defaults to 1 and becomes the pool's max.
        GameObject poolGo = new GameObject(go.name);
        poolGo.transform.parent = transform;

        GameObjectRecycle gameObjectRecycle = poolGo.AddComponent<GameObjectRecycle>();
        gameObjectRecycle.originObj = go;
        gameObjectRecycle.max = count;
        // max is set before WarmUp so the warm-up sees the requested count, and the pool joins the
        // list only afterwards.
        gameObjectRecycle.WarmUp();
        gameObjectRecycles.Add(gameObjectRecycle);

        return gameObjectRecycle;
    }

    public void DeleteRecyclePool(string name) {
        for (int i = 0; i < gameObjectRecycles.Count; i++) {
            GameObjectRecycle gameObjectRecycle = gameObjectRecycles[i];
            if (gameObjectRecycle.name.Equals(name)) {
                gameObjectRecycles.Remove(gameObjectRecycle);
                // Deleting destroys both the object the pool was built from and the pool's own
                // holder GameObject.
                Destroy(gameObjectRecycle.originObj);
                Destroy(gameObjectRecycle.gameObject);
            }
        }
    }

    public GameObjectRecycle GetRecyclePool(string name) {
        for (int i = 0; i < gameObjectRecycles.Count; i++) {
            GameObjectRecycle gameObjectRecycle = gameObjectRecycles[i];
            if (gameObjectRecycle.name.Equals(name)) {
                return gameObjectRecycle;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns null when no pool has the name; otherwise it returns the object of the item that the
    /// first matching pool's Retain hands back.
    /// </summary>
    public GameObject Retain(string name) {
        for (int i = 0; i < gameObjectRecycles.Count; i++) {
            GameObjectRecycle gameObjectRecycle = gameObjectRecycles[i];
            if (gameObjectRecycle.name.Equals(name)) {
                return gameObjectRecycle.Retain().go;
            }
        }
        return null;
    }

    public void Release(string name, GameObject go) {
        for (int i = 0; i < gameObjectRecycles.Count; i++) {
            GameObjectRecycle gameObjectRecycle = gameObjectRecycles[i];
            if (gameObjectRecycle.name.Equals(name)) {
                // Every pool with the name is scanned, and each item holding this exact instance
                // is released; an object that belongs to no such pool is ignored without error.
                for (int j = 0; j < gameObjectRecycle.recycleItems.Count; j++) {
                    GameObjectRecycle.GoRecycleItem item = gameObjectRecycle.recycleItems[j];
                    if (item.go == go) {
                        item.Release();
                    }
                }
            }
        }
    }
}

public abstract class AbsObjectPoolAction {
    public ObjectPoolProvider provider;
    public AbsObjectPoolAction(ObjectPoolProvider provider) {
        this.provider = provider;
    }
}

public class CreateRecyclePoolAction : AbsObjectPoolAction, IAction_Result , IAction_Result_0 {
    public CreateRecyclePoolAction(ObjectPoolProvider provider) : base(provider) {}

    public object ActWithResult(params object[] data) {
        // Two cases are offered. A lone GameObject creates a pool with the default count of 1. A
        // GameObject followed by an int passes that int as the count, so (prefab, 10) gives max
        // 10.
        return SwitchType<GameObjectRecycle>.On<GameObjectRecycle>(data).Case<GameObject, GameObjectRecycle>(go => {
            return provider.CreateRecyclePool(go);
        }).Case<GameObject, int, GameObjectRecycle>((go, count) => {
            return provider.CreateRecyclePool(go, count);
        }).result;
    }
}

public class DeleteRecyclePoolAction : AbsObjectPoolAction, IAction_Void_0 {
    public DeleteRecyclePoolAction(ObjectPoolProvider provider) : base(provider) {}

    public void Act(params object[] data) {
        // data[0] must be the pool name as a string; the cast throws for any other type.
        provider.DeleteRecyclePool((string) data[0]);
    }
}

public class GetRecyclePoolAction : AbsObjectPoolAction, IAction_Result , IAction_Result_0 {
    public GetRecyclePoolAction(ObjectPoolProvider provider) : base(provider) {}

    public object ActWithResult(params object[] data) {
        return provider.GetRecyclePool((string) data[0]);
    }
}

public class RetainRecycleAction : AbsObjectPoolAction, IAction_Result , IAction_Result_0 {
    public RetainRecycleAction(ObjectPoolProvider provider) : base(provider) {}

    public object ActWithResult(params object[] data) {
        // Yields the retained GameObject, or null when no pool has the name.
        return provider.Retain((string) data[0]);
    }
}

public class ReleaseRecycleAction : AbsObjectPoolAction, IAction_Void_0 {
    public ReleaseRecycleAction(ObjectPoolProvider provider) : base(provider) {}

    public void Act(params object[] data) {
        // Expects the pool name and then the object to return, in that order.
        provider.Release((string) data[0], (GameObject) data[1]);
    }
}
