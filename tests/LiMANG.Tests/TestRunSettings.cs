using Xunit;

// The app keeps its managers (configuration, databases, communicator, host) in static singletons,
// as on the device: test classes run one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
