// The model keeps process-wide state (the state machine accessor, the data stream, the units), so
// the tests, most of which build a ModelEnvironment, run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
