using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace Alvavel.ConverterTool.DataAccess.Models
{
    /// <summary>
    /// Registers the SQLite provider in code, so that no configuration file is needed. EF6 finds
    /// this class because it stands in the assembly of WordContext.
    /// </summary>
    public class WordConfiguration : DbConfiguration
    {
        public WordConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetDatabaseInitializer<WordContext>(null);
        }
    }
}
