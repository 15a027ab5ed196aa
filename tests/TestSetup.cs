using Xunit;

// The engine stand-in keeps one world in static state: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
