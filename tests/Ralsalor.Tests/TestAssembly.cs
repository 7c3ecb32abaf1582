using Xunit;

// The NHibernate configuration of 006 is shared (static) between session factories, so test
// classes that build databases must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
