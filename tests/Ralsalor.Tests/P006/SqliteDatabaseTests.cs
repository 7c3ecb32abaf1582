/*
 * Builds an SQLite database through the session factory, the schema builder and the session
 * manager for a one-entity NHibernate mapping. The aide's connection string holds a folder
 * placeholder, and its folder name is a fresh temp directory. The test checks that the file lands
 * in that directory and that a saved row reads back.
 */
using System;
using System.IO;
using FluentNHibernate.Mapping;
using Norbeza.Database.Core;
using Xunit;

namespace Ralsalor.Tests.P006
{
    public class SqliteDatabaseTests
    {
        public class Note
        {
            /// <summary>
            /// Members are virtual because NHibernate needs to proxy mapped entities.
            /// </summary>
            public virtual int Id { get; set; }
            public virtual string Text { get; set; }
        }

        public class NoteMap : ClassMap<Note>
        {
            public NoteMap()
            {
                Id(x => x.Id);
                Map(x => x.Text);
            }
        }

        // Plays the part of the program's aide: the configured string names the folder by placeholder.
        private class Aide : ISQLiteSessionFactoryAide
        {
            public string Folder;
            /// <summary>
            /// Only the key "Projects" gets a string, and the factory is created with that key.
            /// </summary>
            public string GetConnectionString(string key) => key == "Projects" ? "Data Source=|LocalApplicationData|/notes.db" : null;
            public string GetSpecialFolderName() => Folder;
            public bool IsFileReadOnly(string fileName) => false;
        }

        [Fact]
        public void SchemaIsBuiltInTheConfiguredFile_AndARowSavedInATransactionReadsBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var factory = new SqliteSessionFactoryFactory("Projects", new[] { typeof(NoteMap) }, new Aide { Folder = folder });
                new SchemaBuilder(factory).CreateSchema();
                Assert.True(File.Exists(Path.Combine(folder, "notes.db")));

                using (var manager = new SessionManager(factory, new SessionFactoryStorage()))
                {
                    // Save returns the generated identifier as an object, hence the cast.
                    int id = manager.RunTransactional(s => (int)s.Save(new Note { Text = "abc" }));
                    // Cleared first so the row is read from the file, not from the session's cache.
                    Assert.Equal("abc", manager.Run(s => { s.Clear(); return s.Get<Note>(id); }).Text);
                }
            }
            finally
            {
                // Runs even when an assertion fails; the manager's using block has already ended
                // by then.
                Directory.Delete(folder, true);
            }
        }
    }
}
