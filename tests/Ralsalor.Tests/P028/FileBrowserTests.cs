/*
 * Exercises the open and save-as folder browsers over a temporary tree holding a Labels folder, a
 * .pmark project and a .txt file. The open browser is expected to list folders before project
 * files, move into and out of folders, and hand a chosen file to the open service. The save-as
 * browser is expected to join the browsed folder with the typed name, pass the path to the save
 * service and report it saved only when that service says the write worked. Recording fakes
 * replace the open and save services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Ribbon.Services;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.ViewModels.FileBrowser;
using Ralsalor.Ribbon.ViewModels.FileBrowser.Open;
using Ralsalor.Ribbon.ViewModels.FileBrowser.Save;
using Xunit;

namespace Ralsalor.Tests.P028
{
    /// <summary>
    /// The recent-files list sorts through a WPF collection view and the pages take WPF's Loaded
    /// arguments, which Mono lacks; these tests run the folder browsers of the open and save-as
    /// pages over the real file system.
    /// </summary>
    public class FileBrowserTests : IDisposable
    {
        /// <summary>
        /// A new Guid-named folder under the temp path per instance; xUnit creates a fresh instance
        /// for each test, so every test works on its own tree.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "p028-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The real file and path wrappers sit on the Folders lister below, so the browsers read
        /// the actual directory.
        /// </summary>
        private readonly ILocalStorageWrapper _storage = new LocalStorageWrapper(new FileWrapper(), new Folders(), new PathWrapper());
        private readonly EventAggregator _events = new EventAggregator();

        /// <summary>
        /// One folder, one project file and one other file; the .txt is there to show that the
        /// browsers filter by extension.
        /// </summary>
        public FileBrowserTests()
        {
            Directory.CreateDirectory(Path.Combine(_root, "Labels"));
            File.WriteAllText(Path.Combine(_root, "Plan.pmark"), string.Empty);
            File.WriteAllText(Path.Combine(_root, "notes.txt"), string.Empty);
        }

        /// <summary>
        /// Removes the tree and everything in it after each test.
        /// </summary>
        public void Dispose() => Directory.Delete(_root, true);

        [Fact]
        public async Task OpenPage_ListsFoldersThenProjectFiles_EntersAFolder_AndOpensTheChosenFile()
        {
            var opener = new ProjectOpener();
            // The crawler gets the recording opener, and Root has to be set before RefreshAsync
            // lists it.
            var crawler = new FileOpenCrawlerViewModel(opener, new InlineTasks(), _storage, new Interaction(_events)) { Root = _root };
            await crawler.RefreshAsync();
            // Folders come first, then files. notes.txt does not appear, which depends on the
            // crawler passing a search pattern that GetChildren forwards to GetFiles.
            Assert.Equal(new[] { "Labels", "Plan.pmark" }, crawler.NodesCollection.Select(e => e.Name));

            // A folder node's command navigates into the folder and relists it; the empty Labels
            // folder yields no nodes.
            crawler.NodesCollection.Single(e => e.Name == "Labels").Command.Execute();
            Assert.Equal(Path.Combine(_root, "Labels"), crawler.Root);
            Assert.Empty(crawler.NodesCollection);
            // Going up must land on exactly the string _root, so the parent path has to come back
            // without a trailing separator.
            crawler.DirectoryUpCommand.Execute();
            Assert.Equal(_root, crawler.Root);

            // A file node's command opens the file instead of navigating, and the opener receives
            // the full path.
            crawler.NodesCollection.Single(e => e.Name == "Plan.pmark").Command.Execute();
            Assert.Equal(new[] { Path.Combine(_root, "Plan.pmark") }, opener.Opened);
        }

        [Fact]
        public async Task SaveAsPage_SavesTheProjectAsAPmarkFileInTheBrowsedFolder_AndReportsOnlyAWrittenOneAsSaved()
        {
            var save = new SaveDocument();
            var savedAs = false;
            _events.GetEvent<ProjectSavedAsEvent>().Subscribe(e => savedAs = e);
            var crawler = new FileSaveCrawlerViewModel(save, new InlineTasks(), _events, _storage, new Interaction(_events)) { Root = _root };
            await crawler.RefreshAsync();
            // No name has been chosen yet, so the save-as command cannot run.
            Assert.False(crawler.SaveAsCommand.CanExecute());

            // Picking a listed file takes its name without the extension.
            crawler.NodesCollection.Single(e => e.Name == "Plan.pmark").Command.Execute();
            Assert.Equal("Plan", crawler.FileName);
            // The typed name already carries .pmark; the expected path shows that the extension is
            // not added a second time.
            crawler.FileName = "Copy.pmark";
            crawler.SaveAsCommand.Execute();

            Assert.Equal(new[] { Path.Combine(_root, "Copy.pmark") }, save.SavedAs);
            // The successful write is also announced through ProjectSavedAsEvent carrying true.
            Assert.True(savedAs);

            // A write that fails (the save service has shown its error) is not reported as saved.
            savedAs = false;
            // With Fails set, SaveAsFile still records the path but returns false.
            save.Fails = true;
            crawler.SaveAsCommand.Execute();
            Assert.False(savedAs);
        }

        /// <summary>
        /// The file system as DirectoryWrapper lists it; that wrapper probes each folder's access
        /// list, which Mono cannot read, and would list no folders here.
        /// </summary>
        private sealed class Folders : IDirectoryWrapper
        {
            /// <summary>
            /// The user folder is the temp folder that holds every test tree.
            /// </summary>
            public string UserDirectory => Path.GetTempPath();
            public bool Exists(string directory) => Directory.Exists(directory);
            /// <summary>
            /// Members these tests do not exercise throw NotSupportedException, so any unexpected
            /// call fails the test.
            /// </summary>
            public DirectoryInfo CreateDirectory(string path) => throw new NotSupportedException();
            public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => throw new NotSupportedException();
            public string GetParent(string directory) => new DirectoryInfo(directory).Parent?.FullName;
            public bool IsWritable(string directory) => true;

            /// <summary>
            /// Lists subfolders first and then the files that match the pattern, which applies to
            /// files only; that order is what the open test asserts.
            /// </summary>
            public FileSystemElements GetChildren(string directory, string searchPattern = null)
            {
                var info = new DirectoryInfo(directory);
                return new FileSystemElements(info.GetDirectories().Select(e => new FileSystemElementInfo(e))
                    .Concat(info.GetFiles(searchPattern).Select(e => new FileSystemElementInfo(e))));
            }
        }

        /// <summary>
        /// Records each path it is asked to open instead of opening a project.
        /// </summary>
        private sealed class ProjectOpener : IOpenProjectService
        {
            public readonly List<string> Opened = new List<string>();
            public void OpenProject(string fileName) => Opened.Add(fileName);
            public void OpenDirectory(string initialDirectory) => throw new NotSupportedException();
        }

        /// <summary>
        /// SaveAsFile is the one working member. It records every path it is given and returns
        /// false while Fails is set, true otherwise.
        /// </summary>
        private sealed class SaveDocument : ISaveDocumentService
        {
            public readonly List<string> SavedAs = new List<string>();
            public bool Fails;
            public DelegateCommand SaveCommand => null;
            public DelegateCommand<string> SaveAsCommand => null;
            public void AddAndSaveLogToDocument(IMarkingDocument document, LogAction logAction) => throw new NotSupportedException();
            public Task<bool> SaveMarkingDocument() => throw new NotSupportedException();
            public Task<bool> SaveQuietMarkingDocument() => throw new NotSupportedException();
            public void DiscardMarkingDocumentChanges() => throw new NotSupportedException();
            public bool SaveAsFile(string fileName) { SavedAs.Add(fileName); return !Fails; }
            public void ShowSaveError() => throw new NotSupportedException();
            public bool UpdateDocumentToCurrentState(IMarkingDocument doc) => throw new NotSupportedException();
            public bool IsLongRunningSave(bool hasUnsavedChanges) => throw new NotSupportedException();
            public bool IsQuietSave() => throw new NotSupportedException();
            public bool IsBackstageSaveAsRequired() => throw new NotSupportedException();
        }
    }
}
