/*
 * Gives Entity Framework Core design-time tools, such as migrations, a context built on a fixed
 * local SQL Server connection using integrated security, instead of reading configuration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace Brateria.Metadata.DbContexts
{
    sealed class SqlDesignTimeDbContextFactory : IDesignTimeDbContextFactory<SqlDbContext>
    {
        public SqlDbContext CreateDbContext(string[] args)
        {
            var b = new DbContextOptionsBuilder<SqlDbContext>();
            b.UseSqlServer("Data Source=localhost\\SQLEXPRESS; Initial Catalog=BrateriaMetadataInternal; Integrated Security=True;Encrypt=False;TrustServerCertificate=Yes;");
            return new SqlDbContext(b.Options);
        }
    }
}
