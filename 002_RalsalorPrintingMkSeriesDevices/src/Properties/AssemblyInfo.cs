using System.Runtime.CompilerServices;

// The tests drive the native command service, which is internal, directly: the module's media
// command services (System.Windows.Thickness) do not load under Mono.
[assembly: InternalsVisibleTo("Ralsalor.Tests")]
