/*
 * Wraps a YxSqliteOrmHelper and adds a per-type in-memory list cache in front of it. Construction
 * runs Init, which creates the cache, creates a helper for the subclass's database name and at
 * once runs the subclass's generator against that helper. Reads go through SelectAll, which loads
 * a table once and then serves the cached list. Writes first change that list and then pass the
 * same call to the helper. DeleteAll and DropTable discard the cached list instead, and table
 * checks and creation pass straight through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using jalriNor.Datas.Sqlites.YxSqlite;

namespace jalriNor.Datas.Sqlites.Orm
{
    public abstract class SqliteOrmModel : IOrm
    {
        protected IOrm sqliteHelper;
        protected ModelCache modelCache;

        public SqliteOrmModel()
        {
            // Init runs from the base constructor before a subclass's constructor body, so
            // overrides of GetDbName, NewGenerator and Init must not rely on state set in that
            // body.
            this.Init();
        }

        protected abstract string GetDbName();
        protected abstract Generator NewGenerator();

        protected virtual void Init()
        {
            this.modelCache = new ModelCache();
            this.sqliteHelper = new YxSqliteOrmHelper(this.GetDbName());
            Generator generator = NewGenerator();
            generator.Generate(this.sqliteHelper, generator.GetGenerateInfos());
        }

        public virtual void OpenConnection(string connectionString)
        {
            this.sqliteHelper.OpenConnection(connectionString);
        }

        public virtual void CloseConnection()
        {
            if (this.sqliteHelper != null)
            {
                this.sqliteHelper.CloseConnection();
            }
        }

        public virtual bool IsTableExist<T>(T t)
        {
            return this.sqliteHelper.IsTableExist<T>(t);
        }

        public virtual bool IsTableExist<T>()
        {
            return this.sqliteHelper.IsTableExist<T>();
        }

        public virtual bool IsTableExist(Type type)
        {
            return this.sqliteHelper.IsTableExist(type);
        }

        public virtual void CreateTable<T>()
        {
            this.sqliteHelper.CreateTable<T>();
        }

        public virtual void CreateTable<T>(T t)
        {
            this.sqliteHelper.CreateTable<T>(t);
        }

        public virtual void CreateTable(Type type)
        {
            this.sqliteHelper.CreateTable(type);
        }

        public virtual void DeleteAll<T>()
        {
            this.modelCache.Remove<T>();
            this.sqliteHelper.DeleteAll<T>();
        }

        public virtual List<T> SelectAll<T>()
        {
            // A null means the type was never loaded or was cleared by DeleteAll or DropTable, so
            // the table is read and stored. Later calls return that same list instance, so any
            // caller that modifies the list changes the cache.
            List<T> list = this.modelCache.Get<T>();
            if (list == null)
            {
                list = this.sqliteHelper.SelectAll<T>();
                this.modelCache.Set<T>(list);
            }
            return list;
        }

        public IList SelectAll(Type type)
        {
            IList list = this.modelCache.Get(type);
            if (list == null)
            {
                list = this.sqliteHelper.SelectAll(type);
                this.modelCache.Set(type, list);
            }
            return list;
        }

        public virtual IEnumerable<T> Where<T>(Func<T, int, bool> predicate)
        {
            // Filters the cached list in memory, and the int passed to the predicate is the
            // element's index, so no SQL runs once the list is loaded.
            return this.SelectAll<T>().Where<T>(predicate);
        }

        public virtual void Insert<T>(T t)
        {
            // The table is loaded before the insert. If it were read afterwards, the cached list
            // would already hold the row and Add would put it in twice.
            this.SelectAll<T>().Add(t);
            this.sqliteHelper.Insert<T>(t);
        }

        public void BulkInsert<T>(List<T> list)
        {
            this.SelectAll<T>().AddRange(list);
            this.sqliteHelper.BulkInsert<T>(list);
        }

        public void BulkInsert(IList list, Type type)
        {
            IList originList = SelectAll(type);
            for (int i = 0; i < list.Count; i++) {
                originList.Add(list[i]);
            }
            this.sqliteHelper.BulkInsert(list, type);
        }

        public virtual void Delete<T>(T t)
        {
            // List.Remove drops the first cached element that Equals t, while the helper deletes
            // the row by primary key.
            this.SelectAll<T>().Remove(t);
            this.sqliteHelper.Delete<T>(t);
        }

        public virtual void Update<T>(T t)
        {
            List<T> list = this.SelectAll<T>();
            // Each cached element equal to t is replaced by t itself, so with default reference
            // equality only t matches.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(t))
                {
                    list[i] = t;
                }
            }
            this.sqliteHelper.Update<T>(t);
        }

        public virtual void InsertOrUpdate<T>(T t)
        {
            List<T> list = this.SelectAll<T>();
            // Contains and the replace loop both use T's Equals, so whether t counts as present in
            // the cache depends on how T defines equality.
            if (list.Contains(t))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].Equals(t))
                    {
                        list[i] = t;
                    }
                }
            }
            else
            {
                list.Add(t);
            }
            this.sqliteHelper.InsertOrUpdate<T>(t);
        }

        public virtual void DropTable<T>()
        {
            // The cache entry is removed first, so the next SelectAll reloads instead of serving
            // rows from a dropped table.
            this.modelCache.Remove<T>();
            this.sqliteHelper.DropTable<T>();
        }
    }
}
