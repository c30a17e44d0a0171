// The engine stand-in is one shared state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
