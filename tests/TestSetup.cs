using Xunit;

// The stand-in engine is one static world, as Unity's player is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
