/*
 * Stores a SQLiteConnection given to its constructor and exposes nothing.
 */
using System.Data.SQLite;

namespace web_scr_02.Classes
{
    internal class DataContext
    {
        SQLiteConnection dbConnect;
        public DataContext(SQLiteConnection dbConnect)
        {
            this.dbConnect = dbConnect;
        }
    }
}
