/*
 * Asset holding lists of scene field records. Each record names a GameObject by full path, a
 * component type and a field, and either stores a value as text with a type name or points to
 * another GameObject and component.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneData : ScriptableObject
{
    public List<ValueData> valueDatas;

    public List<ReferenceData> refDatas;

    public abstract class AbsData
    {
        public string gameObjectFullPath;

        public string componentType;

        public string fieldName;

    }

    /// <summary>
    /// Type names matching the .NET names of the field types they stand for, such as Int32 for int
    /// and Single for float.
    /// </summary>
    public const string TYPE_GAMEOBJECT = "GameObject";

    public const string TYPE_STRING = "String";

    public const string TYPE_INT32 = "Int32";

    public const string TYPE_SINGLE = "Single";

    public const string TYPE_BOOLEAN = "Boolean";

    public const string TYPE_VECTOR2 = "Vector2";

    public const string TYPE_VECTOR3 = "Vector3";

    public const string TYPE_ENUM = "Enum";
    /// <summary>
    /// 值类型
    /// </summary>
    [System.Serializable]
    public class ValueData : AbsData
    {
        public string valueType;

        public string valueStr;
    }

    [System.Serializable]
    public class ReferenceData : AbsData
    {
        public string refGameObjectFullPath;

        public string refComponentType;
    }
}
