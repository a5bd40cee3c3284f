using Xunit;

// The windows share static state (the preview images, the display mode) and one X display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
