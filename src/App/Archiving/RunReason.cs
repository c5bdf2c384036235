namespace App.Archiving
{
    /// <summary>
    /// Why a schedule was reported: it was added to a set or removed from it.
    /// </summary>
    internal enum RunReason
    {
        Added,
        Removed
    }
}
