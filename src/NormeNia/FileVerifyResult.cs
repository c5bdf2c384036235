namespace NormeNia
{
    /// <summary>
    /// How an archived file compares with its source.
    /// </summary>
    internal enum FileVerifyResult
    {
        None,
        Success,
        SourceChanged,
        SourceInvalid,
        SourceMissing,
        SourceUnavailable,
        ArchiveMissing,
        ArchiveUnavailable,
        ArchiveFileMissing,
        ArchiveFileInvalid
    }
}
