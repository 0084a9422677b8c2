using Xunit;

// The programs' windows and the engine's static state are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
