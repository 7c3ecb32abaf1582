using System.Runtime.CompilerServices;

// The tests reach the update checker, which is internal.
[assembly: InternalsVisibleTo("Ralsalor.Tests")]
