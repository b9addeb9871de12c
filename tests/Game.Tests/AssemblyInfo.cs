using Xunit;

// Game state is static in places: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
