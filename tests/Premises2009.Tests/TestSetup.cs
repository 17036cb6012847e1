using Xunit;

// The program keeps one database connection and its main window in static fields: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
