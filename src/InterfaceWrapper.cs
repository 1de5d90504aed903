/*
 * Casts a component to interface T with as, giving null when it does not implement T.
 */
using UnityEngine;

public class InterfaceWrapper : MonoBehaviour {
	public Component interfaceComponent;
	public T AsInterface<T>() where T : class {
		return interfaceComponent as T;
	}
	
	public static T AsInterface<T>(Component component) where T : class {
		return component as T;
	}
}
