/*
 * Component carrying only an editable flag, which defaults to true.
 */
using UnityEngine;



public class yXUITag : MonoBehaviour {
    public bool editable = true;
}
