namespace jalriNor.Sniper.Messages
{
	/// <summary>
	/// Messages passed between items; the payload of each is given beside it.
	/// </summary>
	public enum MessageType
	{
		OnDamage,         // (int attack)
		IsLastShot,       // (int attack) -> SWValue<bool>
		OnHit,            // (Vector3 point, Vector3 normal)
		OnAim,            // ()
		OnUnaim,          // ()
		GetShotInfo,      // () -> ShotInfo
		GetFirePosition,  // () -> Transform
		OnEventTrigger,   // (string "E_...")
		OnChildDead,      // ()
		OnNotify,         // ()
		OnExplode,        // ()
		OnTriggerEnter,   // (Collider)
		OnCollisionEnter  // (Collision)
	}
}
