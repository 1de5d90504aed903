/*
 * Exception for the SQLite helper layer. The two-argument form appends the code to the message, so
 * code 7 gives "...(ErrorCode:7)", and keeps it in ErrorCode, which is 0 for the message-only
 * form.
 */
using System;

namespace jalriNor.Datas.Sqlites.YxSqlite
{
    public class YxSqliteException : Exception
    {
        private int errorCode;

        public YxSqliteException(string message) : base(message)
        {
        }

        public YxSqliteException(int errorCode, string message) : base(message + "(ErrorCode:" + errorCode + ")")
        {
            this.errorCode = errorCode;
        }

        public int ErrorCode
        {
            get
            {
                return this.errorCode;
            }
        }
    }
}
