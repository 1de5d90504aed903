/*
 * A UIAtlas subtype that adds no members of its own.
 */
using UnityEngine;

public class UIAtlasGroup : UIAtlas
{
}
