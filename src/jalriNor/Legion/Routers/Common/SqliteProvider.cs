/*
 * Binds the four data actions of AbsDataProvider to one SqliteOrmModel. The constructor stores the
 * model and creates the actions dictionary before calling RegisterActions, so each action is built
 * with the model and registered into a fresh map.
 */
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common {
	public class SqliteProvider : AbsDataProvider {
		private SqliteOrmModel model;
		
		public SqliteProvider(SqliteOrmModel model) {
			this.model = model;
			actions = new System.Collections.Generic.Dictionary<string, IAction>();
			RegisterActions();
		}
		
		protected override void RegisterActions() {
			RegisterAction(ACTION_DATA_INSERT, new InsertAction(model));
			RegisterAction(ACTION_DATA_DELETE, new DeleteAction(model));
			RegisterAction(ACTION_DATA_UPDATE, new UpdateAction(model));
			RegisterAction(ACTION_DATA_SELECT, new SelectAction(model));
		}
	}

	public abstract class AbsSqliteAction {
		protected SqliteOrmModel model;
		public AbsSqliteAction(SqliteOrmModel model) {
			this.model = model;
		}
	}
}
