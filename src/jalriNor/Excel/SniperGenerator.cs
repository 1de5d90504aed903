using System;
using System.Collections.Generic;
using System.Reflection;
using jalriNor.Datas.Sqlites.Orm;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.YxSqlite;
using UnityEngine;

namespace jalriNor.Excel
{
    /// <summary>
    /// Makes game.db: every data table exists, filled from its seed table Resources/Data/&lt;Table&gt;.txt
    /// (tab-separated, the first line holds the column names). When the data version the database
    /// was made for differs from GetVersion, the designer columns (Upgrade) are loaded again from
    /// the seed tables while the player's columns keep their values.
    /// </summary>
    public partial class SniperGenerator : Datas.Sqlites.Orm.Generator
    {
        private static readonly Type[] sTables = {
            typeof(AchievementInfo), typeof(Bucks), typeof(CharacterInfo), typeof(CollectionInfo),
            typeof(DailyChallengeInfo), typeof(DailyRewardInfo), typeof(Golds), typeof(ItemInfo),
            typeof(Levelup), typeof(LtoInfo), typeof(MissionGroup), typeof(MissionInfo), typeof(MissionUnlock),
            typeof(PropertyInfo), typeof(RewardInfo), typeof(SpawnInfo), typeof(TaskInfo), typeof(VipInfo),
            typeof(WeaponInfo), typeof(WeaponUpgrade)
        };

        private List<GenerateInfo> generateInfos;

        /// <summary>
        /// The rows of one seed table.
        /// </summary>
        public class SeedTable : GenerateInfo
        {
            public Type type;
            public List<string> columns;
            public List<object[]> rows = new List<object[]>();
        }

        public SniperGenerator()
        {
        }

        /// <summary>
        /// Reads the seed tables once, on the main thread, where Resources may be used.
        /// </summary>
        public override List<GenerateInfo> GetGenerateInfos()
        {
            if (generateInfos == null)
            {
                var infos = new List<GenerateInfo>();
                foreach (Type type in sTables)
                {
                    var seed = new SeedTable { type = type, columns = new List<string>() };
                    TextAsset asset = Resources.Load<TextAsset>("Data/" + type.Name);
                    string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (lines[i].Trim().Length == 0)
                        {
                            continue;
                        }
                        if (seed.columns.Count == 0)
                        {
                            seed.columns.AddRange(lines[i].Split('\t'));
                        }
                        else
                        {
                            seed.rows.Add(lines[i].Split('\t'));
                        }
                    }
                    infos.Add(seed);
                }
                generateInfos = infos;
            }
            return generateInfos;
        }

        public virtual int GetVersion()
        {
            return 7;
        }

        public override void Generate(IOrm sqliteHelper, List<GenerateInfo> generateInfos)
        {
            YxSqliteHelper database = ((YxSqliteOrmHelper)sqliteHelper).sqliteHelper;
            bool upgrade = database.UserVersion != GetVersion();
            MethodInfo generateTable = GetType().GetMethod("GenerateTable", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (SeedTable seed in generateInfos)
            {
                generateTable.MakeGenericMethod(seed.type).Invoke(this, new object[] { sqliteHelper, seed, upgrade });
            }
            database.UserVersion = GetVersion();
        }

        private void GenerateTable<T>(IOrm orm, SeedTable seed, bool upgrade)
        {
            List<T> seedRows = new List<T>();
            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (object[] row in seed.rows)
            {
                T item = Activator.CreateInstance<T>();
                var values = new YxSqlValueHolder(seed.columns, row);
                foreach (FieldInfo field in fields)
                {
                    if (seed.columns.Contains(field.Name))
                    {
                        ColumnInfoFactory.newColumnInfo(field).SetValue(item, values);
                    }
                }
                seedRows.Add(item);
            }

            if (!orm.IsTableExist<T>())
            {
                orm.CreateTable<T>();
                orm.BulkInsert(seedRows);
                return;
            }
            if (!upgrade)
            {
                return;
            }
            // The table is made again from the seed rows, each keeping the player's columns of its
            // stored row; rows that only the database holds stay as they are.
            List<T> stored = orm.SelectAll<T>();
            foreach (T item in seedRows)
            {
                int index = stored.IndexOf(item);
                if (index < 0)
                {
                    continue;
                }
                foreach (FieldInfo field in fields)
                {
                    ColumnAttribute column = ClassParser.GetColumnAttribute(field);
                    if (column == null)
                    {
                        field.SetValue(item, field.GetValue(stored[index]));
                    }
                }
                stored.RemoveAt(index);
            }
            seedRows.AddRange(stored);
            orm.DropTable<T>();
            orm.CreateTable<T>();
            orm.BulkInsert(seedRows);
        }
    }
}
