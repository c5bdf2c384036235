namespace Nodes
{
    /// <summary>
    /// The outcome of evaluating a filter on one file; Error means a value could not be read.
    /// </summary>
    internal class FilterResult
    {
        internal enum FilterOutcome
        {
            True,
            False,
            Error
        }

        internal FilterResult(FilterOutcome outcome)
        {
            Outcome = outcome;
        }

        internal FilterOutcome Outcome { get; private set; }
    }
}
