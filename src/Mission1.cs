/// <summary>
/// Bases for the mission 1 and mission 2 guide steps: fixed group ids, and an IsDone setter that
/// discards writes while the getter still reads the group flag.
/// </summary>
public abstract class Mission1 : AbsSniperTutorial {

	public override int GetGroup() {
		return GROUP_MISSION_1;
	}

	// ~~~~~ 不保存为完成，每次都要引导
	public override bool IsDone {
		get {
			return base.IsDone;
		}
		set {}
	}
}


public abstract class Mission2 : AbsSniperTutorial {

	public override int GetGroup() {
		return GROUP_MISSION_2;
	}

	public override bool IsDone {
		get {
			return base.IsDone;
		}
		set {}
	}
}
