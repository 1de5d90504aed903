namespace jalriNor.Achievements
{
    /// <summary>
    /// Something the player achieves: it happens, is done, and its reward is taken once.
    /// </summary>
    public abstract class AbsAchievement
    {
        public abstract string GetKey();
        public abstract bool OnHappen(object value);
        public abstract void OnReward();
        public abstract bool IsDone();
        public abstract void Done();
        public abstract bool IsRewarded();
        public abstract void Rewarded();
    }
}
