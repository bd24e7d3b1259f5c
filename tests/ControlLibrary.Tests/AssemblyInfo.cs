// The databases are shared singletons whose table caches are not made for use from several threads at once,
// as the program uses them from one thread at a time: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
