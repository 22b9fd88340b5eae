using Xunit;

// The engine stand-in keeps global state (objects, time, frame loop): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
