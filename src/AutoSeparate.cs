using UnityEngine;

/// <summary>
/// 游戏开始时，AutoSeparate 会自动将物体从父物体中分离，优化Hierarchy窗口显示效果
/// </summary>
public class AutoSeparate : MonoBehaviour
{
	void Awake()
	{
		transform.parent = null;
	}
}
