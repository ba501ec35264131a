using Xunit;

// The host application and the instrument's bootstrapper are process-wide, as in the suite: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
