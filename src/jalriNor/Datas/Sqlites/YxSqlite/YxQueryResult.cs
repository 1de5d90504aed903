/*
 * Holds a query's column names and its rows as object arrays. AddRow rejects only an array
 * instance already added, since Contains compares references, so rows with equal values are all
 * kept.
 */
using System;
using System.Collections.Generic;

namespace jalriNor.Datas.Sqlites.YxSqlite
{
    /// <summary>
    /// 查询结果，见YxSqliteHelper
    /// </summary>
	public class YxQueryResult {
		public List<string> Columns;
		public List<object[]> Rows;
		public YxQueryResult() {
			this.Columns = new List<string>();
			this.Rows = new List<object[]>();
		}

		public void AddRow(object[] row) {
			if(!this.Rows.Contains(row))
				this.Rows.Add(row);
		}
	}
}
