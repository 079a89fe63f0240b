/*
 * Exercises SqlDbContext against one in-memory SQLite database shared by every context a test
 * creates. The constructor opens the connection, builds the schema and seeds documents "a" and
 * "b", each with one custom property, one embedded file and one image holding one metadata row.
 * xUnit makes a new instance per test, so each test starts from that seed. The tests cover reading
 * the full graph back, rules enforced at SaveChanges, cascading deletes, untracked raw SQL results
 * and the SQL Server design-time script.
 */
using System;
using System.Linq;
using Brateria.Metadata.DbContexts;
using Brateria.Metadata.Entities;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Brateria.Metadata.Tests
{
    public sealed class SqlDbContextTests : IDisposable
    {
        /// <summary>
        /// An in-memory SQLite database lives only while its connection stays open, so every
        /// context is handed this same connection.
        /// </summary>
        private readonly SqliteConnection connection = new SqliteConnection("Data Source=:memory:");

        public SqlDbContextTests()
        {
            // Opened before any context touches it, so EF Core does not close it between
            // operations and drop the database.
            connection.Open();
            using var db = NewContext();
            db.Database.EnsureCreated();
            db.DocumentFiles.AddRange(NewDocument("a"), NewDocument("b"));
            db.SaveChanges();
        }

        /// <summary>
        /// Closing the connection discards the whole in-memory database.
        /// </summary>
        public void Dispose() => connection.Dispose();

        private SqlDbContext NewContext() =>
            new SqlDbContext(new DbContextOptionsBuilder<SqlDbContext>().UseSqlite(connection).Options);

        private static DocumentFile NewDocument(string name) => new DocumentFile
        {
            FileName = name,
            CustomProperties = { new FileCustomProperty { PropertyName = "Author", PropertyValue = name } },
            EmbeddedFiles = { new EmbeddedFile { FileName = name } },
            Images = { new DocumentImage { Metadata = { new ImageMetadata { PropertyValue = name } } } }
        };

        [Fact]
        public void StoredDocumentIsReadBackWithItsOwnRows()
        {
            using var db = NewContext();
            var document = ((ISqlDbContext)db).DocumentFiles.Include(d => d.CustomProperties).Include(d => d.EmbeddedFiles)
                .Include(d => d.Images).ThenInclude(i => i.Metadata).Single(d => d.FileName == "b");

            Assert.Equal(DocumentStatus.NotStarted, document.Status);
            Assert.Equal("b", Assert.Single(document.CustomProperties).PropertyValue);
            Assert.Equal("b", Assert.Single(document.EmbeddedFiles).FileName);
            Assert.Equal("b", Assert.Single(Assert.Single(document.Images).Metadata).PropertyValue);
        }

        [Fact]
        public void ModelRulesFailAtSaveChanges()
        {
            // Each change gets a fresh context, so one rejected change cannot leave pending
            // entries that fail the next check.
            void AssertRejected(Action<SqlDbContext> change)
            {
                using var db = NewContext();
                change(db);
                Assert.Throws<DbUpdateException>(() => db.SaveChanges());
            }

            // A second document named "a" collides with the seeded one.
            AssertRejected(db => db.DocumentFiles.Add(new DocumentFile { FileName = "a" }));
            // Adds a second Author property, with no value, to a document that already has one.
            AssertRejected(db => db.FileCustomProperties.Add(
                new FileCustomProperty { DocumentFileId = db.DocumentFiles.First().Id, PropertyName = "Author" }));
            // Adds an empty metadata row to the first stored image.
            AssertRejected(db => db.DocumentImages.First().Metadata.Add(new ImageMetadata()));
        }

        [Fact]
        public void DeletingDocumentRemovesOnlyItsRows()
        {
            using var db = NewContext();
            // ExecuteDelete runs in the database without loading rows, so only database-side
            // cascades remove the children. Each table should keep just document b's one row.
            db.DocumentFiles.Where(d => d.FileName == "a").ExecuteDelete();

            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { db.FileCustomProperties.Count(), db.EmbeddedFiles.Count(),
                db.DocumentImages.Count(), db.Set<ImageMetadata>().Count() });
        }

        [Fact]
        public void ClaimedDocumentsComeFromSqlUntracked()
        {
            using var db = NewContext();
            db.DocumentFiles.Where(d => d.FileName == "b")
                .ExecuteUpdate(s => s.SetProperty(d => d.Status, DocumentStatus.InProgress));
            // FromSqlRaw binds {0} as a parameter, so the enum value is not spliced into the SQL
            // text.
            var claimed = db.ClaimedDocuments
                .FromSqlRaw("SELECT Id, FileName FROM DocumentFiles WHERE Status = {0}", DocumentStatus.InProgress)
                .ToList();

            Assert.Equal("b", Assert.Single(claimed).FileName);
            // ExecuteUpdate also bypasses the tracker, so an empty tracker shows the claimed rows
            // were not tracked.
            Assert.Empty(db.ChangeTracker.Entries());
        }

        [Fact]
        public void DesignTimeScriptKeepsSqlServerRules()
        {
            // The design-time factory yields a SQL Server context. Its script is checked for the
            // nvarchar length, the unique file name index and the absence of the claimed-document
            // type.
            using var db = new SqlDesignTimeDbContextFactory().CreateDbContext(new string[0]);
            var script = db.Database.GenerateCreateScript();

            Assert.Contains("[PropertyName] nvarchar(400)", script);
            Assert.Contains("UNIQUE INDEX [IX_DocumentFiles_FileName]", script);
            Assert.DoesNotContain("Claimed", script);
        }
    }
}
