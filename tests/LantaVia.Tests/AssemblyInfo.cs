// The rules share one static ODBC connection (RulesDbAccess) and one static dialog list, as in the host's
// single UI thread, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
