/*
 * An abstract AbsProvider that fixes only the provider name and the insert, delete, update and
 * select action names. DoodleLegion routes select and update with these names, and a concrete
 * subclass supplies the actions in RegisterActions.
 */
namespace jalriNor.Legion.Routers.Common
{
    public abstract class AbsDataProvider : AbsProvider
    {
        public const string PROVIDER_DATA = "PROVIDER_DATA";
        public const string ACTION_DATA_INSERT = "ACTION_DATA_INSERT";
        public const string ACTION_DATA_DELETE = "ACTION_DATA_DELETE";
        public const string ACTION_DATA_UPDATE = "ACTION_DATA_UPDATE";
        public const string ACTION_DATA_SELECT = "ACTION_DATA_SELECT";
        protected AbsDataProvider()
        {
        }
    }
}
