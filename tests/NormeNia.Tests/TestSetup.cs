using Xunit;

// The program keeps its state in static classes (AppContext), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
