using Xunit;

// The game keeps its state in singletons and the engine stand-in in static classes: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
