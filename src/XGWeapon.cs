/// <summary>
/// Weapon types, as WeaponInfo.type holds them.
/// </summary>
public class XGWeapon
{
	public const int WEAPON_TYPE_SNIPER = 1;
	public const int WEAPON_TYPE_ASSUALT = 2;
	public const int WEAPON_TYPE_PISTOL = 3;
}
