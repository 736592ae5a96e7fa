using Xunit;

// The engine stand-in keeps one world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
