using System.Data.Entity;
using System.Data.SQLite;

namespace Alvavel.ConverterTool.DataAccess.Models
{
    /// <summary>
    /// The dictionary database: one SQLite file, Words.db, in |DataDirectory|, which is the
    /// program's folder unless AppDomain's "DataDirectory" names another one.
    /// </summary>
    public class WordContext : DbContext
    {
        public WordContext() : base(new SQLiteConnection("Data Source=|DataDirectory|Words.db"), true)
        {
            // EF6's SQLite provider cannot create tables, so they are created here when missing.
            Database.ExecuteSqlCommand(
                "CREATE TABLE IF NOT EXISTS Words (Id INTEGER PRIMARY KEY AUTOINCREMENT, Text TEXT NOT NULL, Link TEXT);" +
                "CREATE TABLE IF NOT EXISTS WordForms (Id INTEGER PRIMARY KEY AUTOINCREMENT, WordId INTEGER NOT NULL REFERENCES Words (Id), Text TEXT NOT NULL);");
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Word>();
            modelBuilder.Entity<WordForm>();
        }
    }
}
