/*
 * Serializable list of bindings. Each names a source object path and component type, plus a target
 * object path, component type and field, alongside a reset flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComponentBinder : MonoBehaviour {
	[System.Serializable]
	public class ComponentBindInfo {
		public string fromGoPath;
		public string fromCompTypeName;
		public string toGoPath;
		public string toCompTypeName;
		public string toFieldName;
		
		/// <summary>
		/// Formats all five fields on one line for logging.
		/// </summary>
		public override string ToString() {
			return string.Format("fromGoPath:{0}, fromCompTypeName:{1}, toGoPath:{2}, toCompTypeName:{3}, toFieldName:{4}",
				fromGoPath, fromCompTypeName, toGoPath, toCompTypeName, toFieldName);
		}
	}
	
	public bool reset;
	public List<ComponentBindInfo> componentBindInfos;
}
