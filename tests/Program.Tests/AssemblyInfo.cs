using Xunit;

// The engine stand-in keeps its state in statics (the live objects, time, Application.dataPath): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
