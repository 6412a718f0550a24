using Xunit;

// The tests share process-wide state as the programs do (the logging writer and its files, the IoC
// container, WCF ports): they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
