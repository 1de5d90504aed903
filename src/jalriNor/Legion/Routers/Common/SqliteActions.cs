/*
 * Router actions over one SqliteOrmModel. Insert, delete and update each cast data[0] to T and
 * hand it to the model, so T picks the table. Select ignores data and returns model.SelectAll<T>()
 * boxed as object, so callers cast it back to List<T>.
 */
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Legion.Routers.Action;

namespace jalriNor.Legion.Routers.Common {
	public class InsertAction : AbsSqliteAction, IAction_Void_1 {
		public InsertAction(SqliteOrmModel model) : base(model) {}

		public void Act<T>(params object[] data) {
			model.Insert<T>((T) data[0]);
		}
	}

	public class DeleteAction : AbsSqliteAction, IAction_Void_1 {
		public DeleteAction(SqliteOrmModel model) : base(model) {}

		public void Act<T>(params object[] data) {
			model.Delete<T>((T) data[0]);
		}
	}

	public class UpdateAction : AbsSqliteAction, IAction_Void_1 {
		public UpdateAction(SqliteOrmModel model) : base(model) {}

		public void Act<T>(params object[] data) {
			model.Update<T>((T) data[0]);
		}
	}

	public class SelectAction : AbsSqliteAction, IAction_Result_1 {
		public SelectAction(SqliteOrmModel model) : base(model) {}

		public object ActWithResult<T>(params object[] data) {
			return model.SelectAll<T>();
		}
	}
}
