using Xunit;

// The tests show Windows Forms dialogs, which share one display
[assembly: CollectionBehavior(DisableTestParallelization = true)]
