/*
 * Creates the SQLite schema in metadata.db if needed. It stores one document named by the first
 * argument, with a custom property for each later name=value argument, then prints every stored
 * document with its properties.
 */
using System;
using System.Linq;
using Brateria.Metadata.DbContexts;
using Brateria.Metadata.Entities;
using Microsoft.EntityFrameworkCore;

using var db = new SqlDbContext(new DbContextOptionsBuilder<SqlDbContext>().UseSqlite("Data Source=metadata.db").Options);
db.Database.EnsureCreated();

var document = new DocumentFile { FileName = args[0] };
// Split with a limit of 2, so "a=b=c" yields name "a" and value "b=c".
foreach (var pair in args.Skip(1).Select(a => a.Split('=', 2)))
{
    document.CustomProperties.Add(new FileCustomProperty { PropertyName = pair[0], PropertyValue = pair[1] });
}
db.DocumentFiles.Add(document);
db.SaveChanges();

foreach (var stored in db.DocumentFiles.Include(d => d.CustomProperties))
{
    var properties = stored.CustomProperties.Select(p => p.PropertyName + "=" + p.PropertyValue);
    Console.WriteLine($"{stored.Id} {stored.FileName} {stored.Status} {string.Join(" ", properties)}");
}
