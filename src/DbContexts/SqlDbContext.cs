/*
 * Defines the Entity Framework Core model for document metadata: documents with custom properties,
 * embedded files, images with their own metadata, and a keyless claimed-document shape. The
 * options come in through the constructor, so the caller or the design-time factory picks the
 * database provider. OnModelCreating sets the keys, a unique file-name index and cascading
 * relationships, so deleting a document also removes its embedded files, its images and their
 * metadata.
 */
using Microsoft.EntityFrameworkCore;
using Brateria.Metadata.Entities;

namespace Brateria.Metadata.DbContexts
{
    /// <summary>
    /// Exposes four of the sets; ClaimedDocuments is reachable only through the concrete context.
    /// </summary>
    public interface ISqlDbContext
    {
        DbSet<DocumentFile> DocumentFiles { get; set; }
        DbSet<FileCustomProperty> FileCustomProperties { get; set; }
        DbSet<EmbeddedFile> EmbeddedFiles { get; set; }
        DbSet<DocumentImage> DocumentImages { get; set; }
    }

    public class SqlDbContext : DbContext, ISqlDbContext
    {
        public SqlDbContext(DbContextOptions<SqlDbContext> options)
            : base(options)
        {
        }

        public DbSet<DocumentFile> DocumentFiles { get; set; }
        public DbSet<FileCustomProperty> FileCustomProperties { get; set; }
        public DbSet<EmbeddedFile> EmbeddedFiles { get; set; }
        public DbSet<DocumentImage> DocumentImages { get; set; }
        public DbSet<ClaimedDocument> ClaimedDocuments { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<DocumentFile>().HasKey(d => d.Id);

            // Composite key: a document can hold each property name at most once, so saving a
            // repeated name for the same document fails.
            modelBuilder.Entity<FileCustomProperty>().HasKey(cp => new { cp.DocumentFileId, cp.PropertyName });

            modelBuilder.Entity<DocumentFile>()
                .HasMany(d => d.CustomProperties)
                .WithOne(cp => cp.DocumentFile)
                .HasForeignKey(cp => cp.DocumentFileId)
                .HasPrincipalKey(d => d.Id);

            modelBuilder.Entity<DocumentFile>(b =>
            {
                // Saving a second document whose FileName already exists violates this index and
                // fails.
                b.HasIndex(d => d.FileName).IsUnique();
            });

            modelBuilder.Entity<EmbeddedFile>(b =>
            {
                b.HasKey(e => e.Id);
                b.HasOne(e => e.DocumentFile)
                 .WithMany(d => d.EmbeddedFiles)
                 .HasForeignKey(e => e.DocumentFileId)
                 .OnDelete(DeleteBehavior.Cascade);
            });

            // Document image
            modelBuilder.Entity<DocumentImage>(b =>
            {
                b.HasKey(i => i.Id);
                b.HasOne(i => i.DocumentFile)
                 .WithMany(d => d.Images)
                 .HasForeignKey(i => i.DocumentFileId)
                 .OnDelete(DeleteBehavior.Cascade);
            });

            // Image metadata
            modelBuilder.Entity<ImageMetadata>(b =>
            {
                b.HasKey(i => i.Id);
                b.Property(p => p.PropertyName).HasMaxLength(400);
                b.Property(p => p.PropertyValue).IsRequired();
                // ImageMetadata has no DbSet and is reached through DocumentImage.Metadata;
                // deleting an image removes its metadata rows, one level below the document
                // cascade.
                b.HasOne(p => p.DocumentImage)
                 .WithMany(d => d.Metadata)
                 .HasForeignKey(p => p.DocumentImageId)
                 .OnDelete(DeleteBehavior.Cascade);
            });

            // Keyless and mapped to no table or view, so migrations create nothing for it and its
            // rows come only from SQL queries.
            modelBuilder.Entity<ClaimedDocument>().HasNoKey().ToView(null);

            base.OnModelCreating(modelBuilder);
        }
    }
}
