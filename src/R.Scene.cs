public partial class R {
    /// <summary>
    /// String constants for scene names; each value equals its field's name.
    /// </summary>
    public class Scene{
        public const string Loading = "Loading";
        public const string Main = "Main";
        public const string Playing = "Playing";
    }
}
