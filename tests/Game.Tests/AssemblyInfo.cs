// The engine stand-in's frame loop and objects are static, so the tests that drive it run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
