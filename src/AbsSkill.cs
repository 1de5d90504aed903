/*
 * Abstract skill contract: each subclass implements Use, which receives the item that triggers the
 * skill.
 */
using jalriNor.Sniper.Core;

public abstract class AbsSkill
{
	public abstract void Use(AbsItem user);
}
