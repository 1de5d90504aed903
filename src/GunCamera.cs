/*
 * The camera that films the weapon on show into a render texture for the menus. It stands where
 * its target stands; while rotate is on, the target turns about its pivot (the target's parent),
 * by the player's drags and by its own spin, whose speed is velocity.
 */
using UnityEngine;
using jalriNor.Unity;

public class GunCamera : SingletonScript<GunCamera>
{
	public RenderTexture renderTexture;
	public Camera renderCamera;
	public Transform target;
	public bool rotate;
	public Vector2 velocity = new Vector2(0, 10f);

	public override void Awake()
	{
		base.Awake();
		if (renderCamera == null)
		{
			renderCamera = GetComponent<Camera>();
		}
		if (renderTexture == null)
		{
			renderTexture = new RenderTexture(512, 512, 16);
		}
		renderCamera.targetTexture = renderTexture;
	}

	public void Rotate(Vector2 delta)
	{
		if (rotate && target != null && target.parent != null)
		{
			target.parent.Rotate(0, delta.x, 0);
		}
	}

	private void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		if (rotate && target.parent != null)
		{
			target.parent.Rotate(0, velocity.y * Time.deltaTime, 0);
		}
		transform.position = target.position;
		transform.rotation = target.rotation;
	}
}
