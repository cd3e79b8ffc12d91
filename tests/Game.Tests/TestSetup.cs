using Xunit;

// The game keeps its state in static singletons (LogicalData, DataManager, LogicalWorld …), so the
// tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
