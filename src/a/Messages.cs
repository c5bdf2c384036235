// The program's hidden UI strings: each member answers its own name unless the code needs a working value.
namespace a
{
    internal static class Messages
    {
        internal static string ActionReasonLabelName() { return "ActionReasonLabelName"; }
        internal static string ActionReasonLabelText() { return "ActionReasonLabelText"; }
        internal static string ActionReasonPrefix() { return "ActionReasonPrefix"; }
        internal static string ActionReasonSuffix() { return "ActionReasonSuffix"; }
        internal static string AddOperator { get { return "+"; } }
        internal static string AllFilesPattern() { return "*"; }
        internal static string AllItemsCheckBoxName() { return "AllItemsCheckBoxName"; }
        internal static string AllItemsCheckBoxText() { return "AllItemsCheckBoxText"; }
        internal static string AllItemsCheckBoxToolTip() { return "AllItemsCheckBoxToolTip"; }
        internal static string AllItemsToolTip() { return "AllItemsToolTip"; }
        internal static string AllowMoveId() { return "AllowMoveId"; }
        internal static string AllowMoveText() { return "AllowMoveText"; }
        internal static string AllowMoveToolTip() { return "AllowMoveToolTip"; }
        internal static string AllSelected() { return "AllSelected"; }
        internal static string AlreadyRunAtText() { return "AlreadyRunAtText"; }
        internal static string AndJoiner() { return "AndJoiner"; }
        internal static string AndText() { return "AndText"; }
        internal static string AppDataFolderName() { return System.IO.Path.DirectorySeparatorChar + "AppDataFolderName"; }
        internal static string archiveAddException() { return "archiveAddException {0} {1} {2}"; }
        internal static string ArchiveColumnName() { return "ArchiveColumnName"; }
        internal static string ArchiveColumnNote() { return "ArchiveColumnNote"; }
        internal static string archiveFile() { return "archiveFile"; }
        internal static string archiveFileTooManyFiles() { return "archiveFileTooManyFiles {0}"; }
        internal static string ArchiveFolderName() { return "ArchiveFolderName"; }
        internal static string ArchiveGridName() { return "ArchiveGridName"; }
        internal static string archiveIsTooBig() { return "archiveIsTooBig"; }
        internal static string ArchiveLocationSeparator() { return "ArchiveLocationSeparator"; }
        internal static string archiveMayBeTooBig() { return "archiveMayBeTooBig"; }
        internal static string archiveMayBeTooBig1() { return "archiveMayBeTooBig1"; }
        internal static string archiveMustBeUnder() { return "archiveMustBeUnder"; }
        internal static string archiveMustBeUnderWouldBe() { return "archiveMustBeUnderWouldBe"; }
        internal static string archiveMustBeWouldBe1() { return "archiveMustBeWouldBe1"; }
        internal static string archiveMustBeWouldBe2() { return "archiveMustBeWouldBe2"; }
        internal static string ArchiveNotFoundPrefix() { return "ArchiveNotFoundPrefix"; }
        internal static string ArchiveNoun() { return "ArchiveNoun"; }
        internal static string archivePathIs() { return "archivePathIs"; }
        internal static string ArchivePrefix() { return "ArchivePrefix"; }
        internal static string archiveSetIndexFile() { return "archiveSetIndexFile"; }
        internal static string ArchivesFolderLabel() { return "ArchivesFolderLabel"; }
        internal static string ArchivesFolderUnreadableMiddle() { return "ArchivesFolderUnreadableMiddle"; }
        internal static string ArchivesFolderUnreadablePrefix() { return "ArchivesFolderUnreadablePrefix"; }
        internal static string ArchivesFolderUnreadableSuffix() { return "ArchivesFolderUnreadableSuffix"; }
        internal static string ArchiveTypeColumnName() { return "ArchiveTypeColumnName"; }
        internal static string ArchiveTypeGroupId() { return "ArchiveTypeGroupId"; }
        internal static string ArchiveTypeGroupText() { return "ArchiveTypeGroupText"; }
        internal static string arrow_PlaceHolder { get { return "arrow_PlaceHolder"; } }
        internal static string AskLaterName() { return "AskLaterName"; }
        internal static string AskLaterText() { return "AskLaterText"; }
        internal static string AskLaterTimeName() { return "AskLaterTimeName"; }
        internal static string AskLaterUnitName() { return "AskLaterUnitName"; }
        internal static string AskMoveData() { return "AskMoveData"; }
        internal static string AtText() { return "AtText"; }
        internal static string AutoTempWarningId() { return "AutoTempWarningId"; }
        internal static string AutoTempWarningText() { return "AutoTempWarningText"; }
        internal static string BackedUpColumnHeader() { return "BackedUpColumnHeader"; }
        internal static string BackedUpColumnToolTip() { return "BackedUpColumnToolTip"; }
        internal static string BackedUpPrefix() { return "BackedUpPrefix"; }
        internal static string BackingUpPrefix() { return "BackingUpPrefix"; }
        internal static string backupAndArchive() { return "backupAndArchive"; }
        internal static string backupArchiveBytes() { return "backupArchiveBytes"; }
        internal static string backupArchiveBytes1() { return "backupArchiveBytes1"; }
        internal static string backupArchiveBytes2() { return "backupArchiveBytes2"; }
        internal static string backupArchiveBytes3() { return "backupArchiveBytes3"; }
        internal static string backupArchiveBytes4() { return "backupArchiveBytes4"; }
        internal static string backupArchiveLimit() { return "backupArchiveLimit"; }
        internal static string backupArchiveSizeLimit() { return "backupArchiveSizeLimit"; }
        internal static string backupCannotBeAdded() { return "backupCannotBeAdded"; }
        internal static string backupCouldNotRead() { return "backupCouldNotRead"; }
        internal static string backupCreate() { return "backupCreate"; }
        internal static string BackupDuePrefix() { return "BackupDuePrefix"; }
        internal static string BackupDueSuffix() { return "BackupDueSuffix"; }
        internal static string backupFileCountDetected() { return "backupFileCountDetected {0}"; }
        internal static string backupFileLimitAllDirectoryFormat() { return "backupFileLimitAllDirectoryFormat {0}"; }
        internal static string backupFilesLimitDetected() { return "backupFilesLimitDetected {0}"; }
        internal static string backupIgnoreChanges() { return "backupIgnoreChanges"; }
        internal static string backupIndexedFileCountDetected() { return "backupIndexedFileCountDetected {0}"; }
        internal static string backupIndexedFileLimitDetected() { return "backupIndexedFileLimitDetected {0}"; }
        internal static string backupIsCanceled() { return "backupIsCanceled"; }
        internal static string backupIsCancelled() { return "backupIsCancelled"; }
        internal static string BackupNameLabelName() { return "BackupNameLabelName"; }
        internal static string BackupNameLabelText() { return "BackupNameLabelText"; }
        internal static string backupNameSuffix() { return "backupNameSuffix"; }
        internal static string backupNewFormatToAllDirectory() { return "backupNewFormatToAllDirectory"; }
        internal static string backupPath() { return "backupPath"; }
        internal static string backupPathTooLong() { return "backupPathTooLong"; }
        internal static string backupReason() { return "backupReason"; }
        internal static string backupReduceFilesOrSplit() { return "backupReduceFilesOrSplit"; }
        internal static string BackupSetNameColumn { get { return "BackupSetNameColumn"; } }
        internal static string BackupSetNameColumnToolTip { get { return "BackupSetNameColumnToolTip"; } }
        internal static string BackupSetPrefix() { return "BackupSetPrefix"; }
        internal static string BackupSetSize { get { return "BackupSetSize"; } }
        internal static string BackupSetSizeColumn { get { return "BackupSetSizeColumn"; } }
        internal static string BackupSetSizeColumnToolTip { get { return "BackupSetSizeColumnToolTip"; } }
        internal static string BackupSetSuffix() { return "BackupSetSuffix"; }
        internal static string backupTooManyChanges() { return "backupTooManyChanges"; }
        internal static string BadFilterNamePrefix() { return "BadFilterNamePrefix"; }
        internal static string BadFilterNameSuffix() { return "BadFilterNameSuffix"; }
        internal static string Blank() { return ""; }
        internal static string btn_FilesVerified() { return "btn_FilesVerified"; }
        internal static string BtnBuildFilterName() { return "BtnBuildFilterName"; }
        internal static string BtnBuildFilterText() { return "BtnBuildFilterText"; }
        internal static string BtnBuildFilterTip() { return "BtnBuildFilterTip"; }
        internal static string BtnCalculateCandidatesName() { return "BtnCalculateCandidatesName"; }
        internal static string BtnCalculateCandidatesText() { return "BtnCalculateCandidatesText"; }
        internal static string BtnCalculateCandidatesTip() { return "BtnCalculateCandidatesTip"; }
        internal static string BtnCancelName() { return "BtnCancelName"; }
        internal static string BtnCancelText() { return "BtnCancelText"; }
        internal static string BtnClearBuilderName() { return "BtnClearBuilderName"; }
        internal static string BtnClearBuilderTip() { return "BtnClearBuilderTip"; }
        internal static string BtnClearIncludesName() { return "BtnClearIncludesName"; }
        internal static string BtnClearIncludesTip() { return "BtnClearIncludesTip"; }
        internal static string BtnExtraColumnsName() { return "BtnExtraColumnsName"; }
        internal static string BtnExtraColumnsText() { return "BtnExtraColumnsText"; }
        internal static string BtnExtraColumnsTip() { return "BtnExtraColumnsTip"; }
        internal static string BtnHelpName() { return "BtnHelpName"; }
        internal static string BtnHelpText() { return "BtnHelpText"; }
        internal static string BtnInsertName() { return "BtnInsertName"; }
        internal static string BtnInsertText() { return "BtnInsertText"; }
        internal static string BtnInsertTip() { return "BtnInsertTip"; }
        internal static string BtnOkName() { return "BtnOkName"; }
        internal static string BtnOkText() { return "BtnOkText"; }
        internal static string BtnShowPreviewName() { return "BtnShowPreviewName"; }
        internal static string BtnShowPreviewText() { return "BtnShowPreviewText"; }
        internal static string BtnShowPreviewTip() { return "BtnShowPreviewTip"; }
        internal static string BtnStopName() { return "BtnStopName"; }
        internal static string BtnStopText() { return "BtnStopText"; }
        internal static string BtnStopTip() { return "BtnStopTip"; }
        internal static string BuilderNothingSelected() { return "BuilderNothingSelected"; }
        internal static string BuildPrefix() { return "BuildPrefix"; }
        internal static string BuildSuffix() { return "BuildSuffix"; }
        internal static string button_Select { get { return "button_Select"; } }
        internal static string Bytes() { return "Bytes"; }
        internal static string BytesSuffix() { return "BytesSuffix"; }
        internal static string CalculatingForPrefix() { return "CalculatingForPrefix"; }
        internal static string CancelButtonId() { return "CancelButtonId"; }
        internal static string CancelButtonName() { return "CancelButtonName"; }
        internal static string CancelButtonText() { return "CancelButtonText"; }
        internal static string CancelButtonToolTip() { return "CancelButtonToolTip"; }
        internal static string CancelledPrefix() { return "CancelledPrefix"; }
        internal static string CandidatesShowingSuffix() { return "CandidatesShowingSuffix"; }
        internal static string CannotDeleteExample() { return "CannotDeleteExample"; }
        internal static string CannotRenameExample() { return "CannotRenameExample"; }
        internal static string CannotSaveAsEmptyFilter() { return "CannotSaveAsEmptyFilter"; }
        internal static string CannotSaveEmptyFilter() { return "CannotSaveEmptyFilter"; }
        internal static string CbIncludesRecursibleName() { return "CbIncludesRecursibleName"; }
        internal static string CbIncludesRecursibleText() { return "CbIncludesRecursibleText"; }
        internal static string CbIncludesRecursibleTip() { return "CbIncludesRecursibleTip"; }
        internal static string CbMatchAnyKeywordName() { return "CbMatchAnyKeywordName"; }
        internal static string CbMatchAnyKeywordText() { return "CbMatchAnyKeywordText"; }
        internal static string CbMatchAnyKeywordTip() { return "CbMatchAnyKeywordTip"; }
        internal static string CbMaxSizeName() { return "CbMaxSizeName"; }
        internal static string CbMaxSizeTip() { return "CbMaxSizeTip"; }
        internal static string CbMinSizeName() { return "CbMinSizeName"; }
        internal static string CbMinSizeText() { return "CbMinSizeText"; }
        internal static string CbMinSizeTip() { return "CbMinSizeTip"; }
        internal static string CbOnlyIncludesName() { return "CbOnlyIncludesName"; }
        internal static string CbOnlyIncludesText() { return "CbOnlyIncludesText"; }
        internal static string CbRespectExcludesName() { return "CbRespectExcludesName"; }
        internal static string CbRespectExcludesText() { return "CbRespectExcludesText"; }
        internal static string CbSummarizeName() { return "CbSummarizeName"; }
        internal static string CbSummarizeText() { return "CbSummarizeText"; }
        internal static string CbSummarizeTip() { return "CbSummarizeTip"; }
        internal static string CheckColumnHeader() { return "CheckColumnHeader"; }
        internal static string CheckColumnToolTip() { return "CheckColumnToolTip"; }
        internal static string CheckedColumnHeader() { return "CheckedColumnHeader"; }
        internal static string CheckedColumnToolTip() { return "CheckedColumnToolTip"; }
        internal static string CheckingCredentialPrefix() { return "CheckingCredentialPrefix"; }
        internal static string CheckingCredentialSuffix() { return "CheckingCredentialSuffix"; }
        internal static string ClearText() { return "ClearText"; }
        internal static string ClientLimit { get { return "ClientLimit"; } }
        internal static string ClientLimitToolTip { get { return "ClientLimitToolTip"; } }
        internal static string close { get { return "close"; } }
        internal static string CloseQuote { get { return "CloseQuote"; } }
        internal static string ClosingSuffix() { return "ClosingSuffix"; }
        internal static string CmboFiltersName() { return "CmboFiltersName"; }
        internal static string CmboFiltersTip() { return "CmboFiltersTip"; }
        internal static string CmboSizeUnitName() { return "CmboSizeUnitName"; }
        internal static string CmboSizeUnitTip() { return "CmboSizeUnitTip"; }
        internal static string CmsInsertName() { return "CmsInsertName"; }
        internal static string ComparisonMissing { get { return "ComparisonMissing"; } }
        internal static string CompressedSizeColumnDescription() { return "CompressedSizeColumnDescription"; }
        internal static string CompressedSizeColumnHeader() { return "CompressedSizeColumnHeader"; }
        internal static string CompressedSizeColumnSample() { return "CompressedSizeColumnSample"; }
        internal static string ConfirmCancelImport() { return "ConfirmCancelImport"; }
        internal static string ConfirmDeletePrefix() { return "ConfirmDeletePrefix"; }
        internal static string ConfirmDeleteSuffix() { return "ConfirmDeleteSuffix"; }
        internal static string ConfirmStopTransfer() { return "ConfirmStopTransfer"; }
        internal static string ConstantText { get { return "ConstantText"; } }
        internal static string continueMessage() { return "continueMessage"; }
        internal static string CouldNotListArchives() { return "CouldNotListArchives"; }
        internal static string CountTag { get { return "CountTag"; } }
        internal static string CountTagPrefix { get { return CountTag + grx(); } }
        internal static string CreateStorageFailedError() { return "CreateStorageFailedError"; }
        internal static string CredentialRemoveError() { return "CredentialRemoveError"; }
        internal static string CredentialTestFailed3() { return "CredentialTestFailed3"; }
        internal static string CredentialTestFailed4() { return "CredentialTestFailed4 {0}"; }
        internal static string CredentialTestFailedException() { return "CredentialTestFailedException"; }
        internal static string CredentialTestSuccessful1() { return "CredentialTestSuccessful1"; }
        internal static string CredentialTestSuccessful2() { return "CredentialTestSuccessful2"; }
        internal static string CredentialTestSuccessful3() { return "CredentialTestSuccessful3"; }
        internal static string DateColumnHeader() { return "DateColumnHeader"; }
        internal static string DateColumnSample() { return "DateColumnSample"; }
        internal static string DateConditionStart() { return "DateConditionStart"; }
        internal static string DateFormat() { return "yyyy-MM-dd"; }
        internal static string dateFormatSideBySide() { return FileTimestampFormat(); }
        internal static string DatePickerFormat() { return "yyyy-MM-dd"; }
        internal static string DateRangeInvalid() { return "DateRangeInvalid"; }
        internal static string DateTimeVariableFormat() { return "yyyy-MM-dd HH:mm:ss"; }
        internal static string DateTooltipFormat() { return "yyyy-MM-dd HH:mm:ss"; }
        internal static string DateValueEnd() { return "DateValueEnd"; }
        internal static string DateValueStart() { return "DateValueStart"; }
        internal static string DefaultFontName() { return "Microsoft Sans Serif"; }
        internal static string DefaultVariableGroup() { return "DefaultVariableGroup"; }
        internal static string DefaultVariableName { get { return "DefaultVariableName"; } }
        internal static string DeleteFilterFailed() { return "DeleteFilterFailed"; }
        internal static string DeleteMenuItem() { return "DeleteMenuItem"; }
        internal static string DeleteMenuTip() { return "DeleteMenuTip"; }
        internal static string DescriptionInvalidPrefix() { return "DescriptionInvalidPrefix"; }
        internal static string DescriptionInvalidSuffix() { return "DescriptionInvalidSuffix"; }
        internal static string DescriptionMissingPrefix() { return "DescriptionMissingPrefix"; }
        internal static string DescriptionMissingSuffix() { return "DescriptionMissingSuffix"; }
        internal static string DialogButtonAdd() { return "DialogButtonAdd"; }
        internal static string DialogButtonEdit() { return "DialogButtonEdit"; }
        internal static string DialogButtonRemove() { return "DialogButtonRemove"; }
        internal static string DirectoryFormatGroupId() { return "DirectoryFormatGroupId"; }
        internal static string DirectoryFormatGroupText() { return "DirectoryFormatGroupText"; }
        internal static string DivideOperator { get { return "/"; } }
        internal static string DollarWithoutName { get { return "DollarWithoutName"; } }
        internal static string DontRunName() { return "DontRunName"; }
        internal static string DontRunText() { return "DontRunText"; }
        internal static string DtpModifiedAfterName() { return "DtpModifiedAfterName"; }
        internal static string DtpModifiedAfterTip() { return "DtpModifiedAfterTip"; }
        internal static string DtpModifiedBeforeName() { return "DtpModifiedBeforeName"; }
        internal static string DtpModifiedBeforeTip() { return "DtpModifiedBeforeTip"; }
        internal static string DuplicateFilterPrefix() { return "DuplicateFilterPrefix"; }
        internal static string EditBackupSetDialogId() { return "EditBackupSetDialogId"; }
        internal static string EditBackupSetDialogText() { return "EditBackupSetDialogText"; }
        internal static string EditBackupSetTitlePrefix() { return "EditBackupSetTitlePrefix"; }
        internal static string EditExcludesCaptionPrefix() { return "EditExcludesCaptionPrefix"; }
        internal static string EditVolDiagCustomLabel() { return "EditVolDiagCustomLabel"; }
        internal static string EditVolDiagDefaultLabel() { return "EditVolDiagDefaultLabel"; }
        internal static string EditVolDiagNoVirtualLabel() { return "EditVolDiagNoVirtualLabel"; }
        internal static string EditVolDiagReconnectLabelPre() { return "EditVolDiagReconnectLabelPre {0}"; }
        internal static string EditVolDiagTitlePre() { return "EditVolDiagTitlePre"; }
        internal static string EllipsisSuffix() { return "EllipsisSuffix"; }
        internal static string Empty { get { return ""; } }
        internal static string EmptyParentheses { get { return "EmptyParentheses"; } }
        internal static string EmptySearchText() { return "EmptySearchText"; }
        internal static string EnumerateFiltersErrorPrefix() { return "EnumerateFiltersErrorPrefix"; }
        internal static string EqualOperator { get { return "="; } }
        internal static string ERR_EditObjectFailed1() { return "ERR_EditObjectFailed1"; }
        internal static string ERR_EditObjectFailed2() { return "ERR_EditObjectFailed2"; }
        internal static string err_FileStoragePathControl_BadSuffix { get { return "err_FileStoragePathControl_BadSuffix"; } }
        internal static string err_FileStoragePathControl_BadSyntax { get { return "err_FileStoragePathControl_BadSyntax"; } }
        internal static string err_FileStoragePathControl_CheckValidPath { get { return "err_FileStoragePathControl_CheckValidPath"; } }
        internal static string err_FileStoragePathControl_IsEmpty { get { return "err_FileStoragePathControl_IsEmpty"; } }
        internal static string err_FileStoragePathControl_PathMustExistIfEmpty { get { return "err_FileStoragePathControl_PathMustExistIfEmpty"; } }
        internal static string err_ManageDrivesDialog_DependenciesEnd { get { return "err_ManageDrivesDialog_DependenciesEnd"; } }
        internal static string err_ManageDrivesDialog_DependenciesMidPhrase { get { return "err_ManageDrivesDialog_DependenciesMidPhrase"; } }
        internal static string err_ManageDrivesDialog_DependenciesMoreSuffix { get { return "err_ManageDrivesDialog_DependenciesMoreSuffix {0}"; } }
        internal static string err_ManageDrivesDialog_DependenciesStart { get { return "err_ManageDrivesDialog_DependenciesStart"; } }
        internal static string err_ManageDrivesDialog_SelectAllEndFailed { get { return "err_ManageDrivesDialog_SelectAllEndFailed"; } }
        internal static string err_PathBadSyntax_Part_One { get { return "err_PathBadSyntax_Part_One"; } }
        internal static string error_FileStorageUse { get { return "error_FileStorageUse"; } }
        internal static string ErrorDetailEnd() { return "ErrorDetailEnd"; }
        internal static string ErrorDetails() { return "ErrorDetails"; }
        internal static string ErrorDetailSeparator() { return "ErrorDetailSeparator"; }
        internal static string ErrorSeparator() { return "ErrorSeparator"; }
        internal static string EstimatedDateTimeAddMax { get { return "EstimatedDateTimeAddMax"; } }
        internal static string EstimatedFrequency { get { return "EstimatedFrequency"; } }
        internal static string EstimatedNumeric10Digits { get { return "EstimatedNumeric10Digits"; } }
        internal static string EstimatedStartTime { get { return "EstimatedStartTime"; } }
        internal static string ExampleFilter1Name() { return OperatorLess() + "ExampleFilter1Name" + OperatorGreater(); }
        internal static string ExampleFilter1Pattern() { return "ExampleFilter1Pattern"; }
        internal static string ExampleFilter2Name() { return OperatorLess() + "ExampleFilter2Name" + OperatorGreater(); }
        internal static string ExampleFilter2Pattern() { return "ExampleFilter2Pattern"; }
        internal static string ExampleFilter3Name() { return OperatorLess() + "ExampleFilter3Name" + OperatorGreater(); }
        internal static string ExampleFilter3Pattern() { return "ExampleFilter3Pattern"; }
        internal static string ExampleFilter4Name() { return OperatorLess() + "ExampleFilter4Name" + OperatorGreater(); }
        internal static string ExampleFilter4Pattern() { return "ExampleFilter4Pattern"; }
        internal static string ExcludesEmpty() { return "ExcludesEmpty"; }
        internal static string ExplorerSearchPrefix() { return "ExplorerSearch:"; }
        internal static string ExportFolderName() { return "ExportFolderName"; }
        internal static string ExtraColumnsListName() { return "ExtraColumnsListName"; }
        internal static string Failed() { return "Failed"; }
        internal static string failedToRead() { return "failedToRead"; }
        internal static string Field1() { return "Field1"; }
        internal static string Field1Tip() { return "Field1Tip"; }
        internal static string Field2() { return "Field2"; }
        internal static string Field2Tip() { return "Field2Tip"; }
        internal static string Field3() { return "Field3"; }
        internal static string Field3Tip() { return "Field3Tip"; }
        internal static string Field4() { return "Field4"; }
        internal static string Field4Tip() { return "Field4Tip"; }
        internal static string Field5() { return "Field5"; }
        internal static string Field5Tip() { return "Field5Tip"; }
        internal static string Field6() { return "Field6"; }
        internal static string Field6Tip() { return "Field6Tip"; }
        internal static string Field7() { return "Field7"; }
        internal static string Field7Tip() { return "Field7Tip"; }
        internal static string Field8() { return "Field8"; }
        internal static string Field8Tip() { return "Field8Tip"; }
        internal static string Field9() { return "Field9"; }
        internal static string Field9Tip() { return "Field9Tip"; }
        internal static string FieldShortcut() { return "FieldShortcut"; }
        internal static string FileCountWord() { return "FileCountWord"; }
        internal static string FileExcludeCandidateGridViewName() { return "FileExcludeCandidateGridViewName"; }
        internal static string FileExcludeExtraColumnsControlName() { return "FileExcludeExtraColumnsControlName"; }
        internal static string FileNameColumnName() { return "FileNameColumnName"; }
        internal static string FileSizeBytesFormat() { return "N0"; }
        internal static string FileSizeFormat() { return "FileSizeFormat {0} {1}"; }
        internal static string FileTimestampFormat() { return "yyyyMMdd_HHmmss"; }
        internal static string FileVersionPrefix() { return "FileVersion:"; }
        internal static string FilterFileDialogFilter() { return "FilterFileDialogFilter|" + FilterFileSearchPattern(); }
        internal static string FilterFileExtension() { return ".flt"; }
        internal static string FilterFileNotFoundPrefix() { return "FilterFileNotFoundPrefix"; }
        internal static string FilterFileNotFoundSuffix() { return "FilterFileNotFoundSuffix"; }
        internal static string FilterFileSearchPattern() { return "*" + FilterFileExtension(); }
        internal static string FilterNamePrefix() { return "FilterNamePrefix"; }
        internal static string FilterSyntaxErrorFormat() { return "FilterSyntaxErrorFormat {0}"; }
        internal static string FolderDescriptionId() { return "FolderDescriptionId"; }
        internal static string FolderDescriptionText() { return "FolderDescriptionText"; }
        internal static string FolderField() { return "FolderField"; }
        internal static string FolderNotFoundPrefix() { return "FolderNotFoundPrefix"; }
        internal static string FolderOptionId() { return "FolderOptionId"; }
        internal static string FolderOptionText() { return "FolderOptionText"; }
        internal static string font_Default { get { return "Microsoft Sans Serif"; } }
        internal static string FontName() { return "Microsoft Sans Serif"; }
        internal static string FormName() { return "FormName"; }
        internal static string FormText() { return "FormText"; }
        internal static string FormTitle() { return "FormTitle"; }
        internal static string fromPath() { return "fromPath"; }
        internal static string FromSeparator() { return "FromSeparator"; }
        internal static string FullDescriptionId() { return "FullDescriptionId"; }
        internal static string FullDescriptionText() { return "FullDescriptionText"; }
        internal static string FullOptionId() { return "FullOptionId"; }
        internal static string FullOptionText() { return "FullOptionText"; }
        internal static string GetStrings() { return "GetStrings"; }
        internal static string ghy() { return ""; }
        internal static string giv() { return ","; }
        internal static string GMT() { return "GMT"; }
        internal static string gmv() { return "."; }
        internal static string gmy() { return "gmy"; }
        internal static string gmz() { return "gmz"; }
        internal static string gnq() { return "gnq"; }
        internal static string gnt() { return ".*"; }
        internal static string goh() { return "*.*"; }
        internal static string goz() { return "goz"; }
        internal static string GraphicAlphabet { get { return "GraphicAlphabet"; } }
        internal static string GreaterThanOperator { get { return ">"; } }
        internal static string GridFontName() { return "Microsoft Sans Serif"; }
        internal static string GridPreviewName() { return "GridPreviewName"; }
        internal static string grl() { return "grl"; }
        internal static string grm() { return "grm"; }
        internal static string grn() { return "grn"; }
        internal static string gro() { return grn(); }
        internal static string GroupClose() { return ")"; }
        internal static string GroupEnd { get { return ")"; } }
        internal static string GroupMarker() { return "GroupMarker"; }
        internal static string GroupMarkerTip() { return "GroupMarkerTip"; }
        internal static string GroupOpen() { return "("; }
        internal static string GroupStart { get { return "("; } }
        internal static string grp() { return grl(); }
        internal static string GrpBuilderName() { return "GrpBuilderName"; }
        internal static string GrpBuilderText() { return "GrpBuilderText"; }
        internal static string GrpIncludesName() { return "GrpIncludesName"; }
        internal static string grq() { return "grq"; }
        internal static string grr() { return "grr"; }
        internal static string grs() { return "grs"; }
        internal static string grt() { return "grt {0} {1}"; }
        internal static string gru() { return "gru"; }
        internal static string grv() { return "{0}:"; }
        internal static string grw() { return "grw"; }
        internal static string grx() { return "="; }
        internal static string gry() { return ":\\"; }
        internal static string grz() { return ZipExtension(); }
        internal static string gsa() { return SiloExtension(); }
        internal static string gsb() { return "gsb"; }
        internal static string gsc() { return "gsc"; }
        internal static string gsd() { return "gsd"; }
        internal static string gse() { return "gse"; }
        internal static string gsf() { return FileTimestampFormat(); }
        internal static string gsg() { return AllFilesPattern(); }
        internal static string gsm() { return PathSeparator(); }
        internal static string gst() { return "gst"; }
        internal static string gsu() { return "gsu"; }
        internal static string gsv() { return ">"; }
        internal static string gsw() { return "gsw"; }
        internal static string gsx() { return "gsx"; }
        internal static string gsy() { return "gsy"; }
        internal static string gtk() { return "gtk"; }
        internal static string gtl() { return "gtl"; }
        internal static string gtm() { return "gtm"; }
        internal static string gtn() { return "gtn"; }
        internal static string gto() { return "gto"; }
        internal static string gtp() { return "gtp"; }
        internal static string gtq() { return "gtq"; }
        internal static string gtr() { return "gtr"; }
        internal static string gts() { return "gts"; }
        internal static string gtt() { return "gtt"; }
        internal static string gtu() { return "gtu"; }
        internal static string gtv() { return "gtv"; }
        internal static string gtw() { return "gtw"; }
        internal static string gtx() { return "gtx"; }
        internal static string gty() { return "gty"; }
        internal static string gtz() { return "gtz"; }
        internal static string gua() { return "gua"; }
        internal static string gub() { return "gub"; }
        internal static string guc() { return "guc"; }
        internal static string gud() { return "gud"; }
        internal static string gue() { return "gue"; }
        internal static string guf() { return "guf"; }
        internal static string gug() { return "gug"; }
        internal static string guh() { return "guh"; }
        internal static string gui() { return "gui"; }
        internal static string guj() { return "guj"; }
        internal static string guk() { return "guk"; }
        internal static string gul() { return "gul"; }
        internal static string gum() { return "gum"; }
        internal static string gun() { return "gun"; }
        internal static string guo() { return "guo"; }
        internal static string gup() { return "gup"; }
        internal static string guq() { return "guq"; }
        internal static string gur() { return "gur"; }
        internal static string gus() { return "gus"; }
        internal static string gut() { return "gut"; }
        internal static string guu() { return "guu"; }
        internal static string guv() { return "guv"; }
        internal static string guw() { return "guw"; }
        internal static string gux() { return "gux"; }
        internal static string guy() { return "guy"; }
        internal static string guz() { return "guz"; }
        internal static string gva() { return "gva"; }
        internal static string gvb() { return "gvb"; }
        internal static string gvc() { return "gvc"; }
        internal static string gvd() { return "gvd"; }
        internal static string gve() { return "gve"; }
        internal static string gvf() { return "gvf"; }
        internal static string gvg() { return "gvg"; }
        internal static string gvh() { return "gvh"; }
        internal static string gvi() { return "gvi"; }
        internal static string gvj() { return "gvj"; }
        internal static string gvk() { return "gvk"; }
        internal static string gvl() { return "gvl"; }
        internal static string gvm() { return "gvm"; }
        internal static string gvn() { return "gvn"; }
        internal static string gvo() { return "gvo"; }
        internal static string gvp() { return "gvp"; }
        internal static string gvq() { return "gvq"; }
        internal static string gvr() { return "gvr"; }
        internal static string gvs() { return "gvs"; }
        internal static string gvt() { return "gvt"; }
        internal static string gvu() { return "gvu"; }
        internal static string gvv() { return "gvv"; }
        internal static string gvw() { return "gvw"; }
        internal static string gvx() { return "gvx"; }
        internal static string gvy() { return "gvy"; }
        internal static string gvz() { return "gvz"; }
        internal static string gwa() { return "gwa"; }
        internal static string gwb() { return "gwb"; }
        internal static string gwc() { return "gwc"; }
        internal static string gwd() { return "gwd"; }
        internal static string gwe() { return "gwe"; }
        internal static string gwf() { return "gwf"; }
        internal static string gwg() { return "gwg"; }
        internal static string gwh() { return "gwh"; }
        internal static string gwi() { return "gwi"; }
        internal static string gwj() { return "gwj"; }
        internal static string gwk() { return "gwk"; }
        internal static string gwl() { return "gwl"; }
        internal static string gwm() { return "gwm"; }
        internal static string gwn() { return "gwn"; }
        internal static string gwo() { return "gwo"; }
        internal static string gwp() { return "gwp"; }
        internal static string gwq() { return "gwq"; }
        internal static string gwr() { return "gwr"; }
        internal static string gws() { return "gws"; }
        internal static string gwt() { return "gwt"; }
        internal static string gwu() { return "gwu"; }
        internal static string gwv() { return "gwv"; }
        internal static string gww() { return "gww"; }
        internal static string gwx() { return "gwx"; }
        internal static string gwy() { return "gwy"; }
        internal static string gwz() { return "gwz"; }
        internal static string gxa() { return "gxa"; }
        internal static string gxb() { return "gxb"; }
        internal static string gxc() { return "gxc"; }
        internal static string gxd() { return "gxd"; }
        internal static string gxe() { return "gxe"; }
        internal static string gxf() { return "gxf"; }
        internal static string gxg() { return "gxg"; }
        internal static string gxh() { return "gxh"; }
        internal static string gxi() { return "gxi"; }
        internal static string gxj() { return "gxj"; }
        internal static string gxk() { return "gxk"; }
        internal static string gxl() { return "gxl"; }
        internal static string gxm() { return "gxm"; }
        internal static string gxn() { return "gxn"; }
        internal static string gxo() { return "gxo"; }
        internal static string gxp() { return "gxp"; }
        internal static string gxq() { return "gxq"; }
        internal static string gxr() { return "gxr"; }
        internal static string gxs() { return "gxs"; }
        internal static string gxt() { return "gxt"; }
        internal static string gxu() { return "gxu"; }
        internal static string gxv() { return "gxv"; }
        internal static string gxw() { return "gxw"; }
        internal static string gxx() { return "gxx"; }
        internal static string gxy() { return "gxy"; }
        internal static string gxz() { return "gxz"; }
        internal static string gya() { return "gya"; }
        internal static string gyb() { return "gyb"; }
        internal static string gyc() { return "gyc"; }
        internal static string gyd() { return "gyd"; }
        internal static string gye() { return "gye"; }
        internal static string gyf() { return "gyf"; }
        internal static string gyg() { return "gyg"; }
        internal static string gyh() { return "gyh"; }
        internal static string gyi() { return "gyi"; }
        internal static string gyj() { return "gyj"; }
        internal static string gyk() { return "gyk"; }
        internal static string gyl() { return "gyl"; }
        internal static string gym() { return "gym"; }
        internal static string gyn() { return "gyn"; }
        internal static string gyo() { return "gyo"; }
        internal static string gyp() { return "gyp"; }
        internal static string gyq() { return "gyq"; }
        internal static string gyr() { return "gyr"; }
        internal static string gys() { return "gys"; }
        internal static string gyt() { return "gyt"; }
        internal static string gyu() { return "gyu"; }
        internal static string gyv() { return "gyv"; }
        internal static string gyw() { return "gyw"; }
        internal static string gyx() { return "gyx"; }
        internal static string gyy() { return "gyy"; }
        internal static string gyz() { return "gyz"; }
        internal static string gza() { return "gza"; }
        internal static string gzb() { return "gzb"; }
        internal static string gzc() { return "gzc"; }
        internal static string gzd() { return "gzd"; }
        internal static string gze() { return "gze"; }
        internal static string gzf() { return "gzf"; }
        internal static string gzg() { return "gzg"; }
        internal static string gzh() { return "gzh"; }
        internal static string gzi() { return "gzi"; }
        internal static string gzj() { return "gzj"; }
        internal static string gzk() { return "gzk"; }
        internal static string gzl() { return "gzl"; }
        internal static string gzm() { return "gzm"; }
        internal static string gzn() { return "MB"; }
        internal static string gzo() { return "gzo"; }
        internal static string gzp() { return "gzp"; }
        internal static string gzq() { return "gzq"; }
        internal static string gzr() { return "gzr"; }
        internal static string gzs() { return "GB"; }
        internal static string gzt() { return "gzt"; }
        internal static string gzu() { return "gzu"; }
        internal static string gzv() { return "gzv"; }
        internal static string gzw() { return "gzw"; }
        internal static string gzx() { return "gzx"; }
        internal static string gzy() { return "gzy"; }
        internal static string gzz() { return "gzz"; }
        internal static string haa() { return "haa"; }
        internal static string hab() { return "hab"; }
        internal static string hac() { return "hac"; }
        internal static string had() { return "had"; }
        internal static string hae() { return "hae"; }
        internal static string haf() { return "haf"; }
        internal static string hag() { return "hag"; }
        internal static string hah() { return "hah"; }
        internal static string hai() { return "hai"; }
        internal static string haj() { return "haj"; }
        internal static string hak() { return hal() + grx(); }
        internal static string hal() { return "hal"; }
        internal static string hbp() { return "hbp"; }
        internal static string hbq() { return "hbq"; }
        internal static string hbr() { return "hbr"; }
        internal static string hbs() { return "hbs"; }
        internal static string hbu() { return "hbu"; }
        internal static string hd_BackupSetName() { return "hd_BackupSetName"; }
        internal static string hd_Select() { return "hd_Select"; }
        internal static string hdi() { return "hdi"; }
        internal static string hdj() { return "hdj"; }
        internal static string hfg() { return "hfg"; }
        internal static string hgj() { return "hgj"; }
        internal static string hgp() { return "hgp"; }
        internal static string hgv() { return "hgv"; }
        internal static string hhm() { return "hhm"; }
        internal static string hhz() { return "hhz"; }
        internal static string hig() { return hhz(); }
        internal static string hiw() { return "\u00A7"; }
        internal static string hjw() { return "hjw"; }
        internal static string hjx() { return "hjx"; }
        internal static string hjy() { return "hjy"; }
        internal static string hjz() { return "hjz"; }
        internal static string hka() { return "hka"; }
        internal static string hkb() { return "hkb"; }
        internal static string hkc() { return "hkc"; }
        internal static string hkd() { return "hkd"; }
        internal static string hke() { return "hke"; }
        internal static string hkf() { return "hkf"; }
        internal static string hkg() { return "hkg"; }
        internal static string hkh() { return "hkh"; }
        internal static string hki() { return "hki"; }
        internal static string hkj() { return "hkj"; }
        internal static string hkk() { return "hkk"; }
        internal static string hkl() { return "hkl"; }
        internal static string hkm() { return "hkm"; }
        internal static string hkn() { return "hkn"; }
        internal static string hko() { return "hko"; }
        internal static string hkp() { return "hkp"; }
        internal static string hkq() { return "hkq"; }
        internal static string hkr() { return "hkr"; }
        internal static string hks() { return "hks"; }
        internal static string hkt() { return "hkt"; }
        internal static string hku() { return "hku"; }
        internal static string hkv() { return "hkv"; }
        internal static string hkw() { return "hkw"; }
        internal static string hkx() { return "hkx"; }
        internal static string hky() { return "hky"; }
        internal static string hkz() { return "hkz"; }
        internal static string hla() { return "hla"; }
        internal static string hlb() { return "hlb"; }
        internal static string hlc() { return "hlc"; }
        internal static string hld() { return "hld"; }
        internal static string hle() { return "hle"; }
        internal static string hlf() { return "hlf"; }
        internal static string hlg() { return "\u00A6"; }
        internal static string hlh() { return "hlh"; }
        internal static string hli() { return hlg() + hlt() + grx(); }
        internal static string hlj() { return hlg() + hlu() + grx(); }
        internal static string hlk() { return hlg() + hlv() + grx(); }
        internal static string hll() { return hlg() + hlw() + grx(); }
        internal static string hlm() { return hlg() + hlx() + grx(); }
        internal static string hln() { return hlg() + hly() + grx(); }
        internal static string hlo() { return hlg() + hlz() + grx(); }
        internal static string hlp() { return hlg() + hma() + grx(); }
        internal static string hlq() { return hlg() + hmb() + grx(); }
        internal static string hlr() { return hlg() + hmc() + grx(); }
        internal static string hls() { return hlg() + hmd() + grx(); }
        internal static string hlt() { return "hlt"; }
        internal static string hlu() { return "hlu"; }
        internal static string hlv() { return "hlv"; }
        internal static string hlw() { return "hlw"; }
        internal static string hlx() { return "hlx"; }
        internal static string hly() { return "hly"; }
        internal static string hlz() { return "hlz"; }
        internal static string hma() { return "hma"; }
        internal static string hmb() { return "hmb"; }
        internal static string hmc() { return "hmc"; }
        internal static string hmd() { return "hmd"; }
        internal static string hme() { return "hme"; }
        internal static string hmf() { return "hmf"; }
        internal static string hmg() { return "hmg"; }
        internal static string hmh() { return "hmh"; }
        internal static string hmi() { return hhm() + hmx(); }
        internal static string hmj() { return "hmj"; }
        internal static string hmk() { return "hmk"; }
        internal static string hml() { return "hml"; }
        internal static string hmm() { return "hmm"; }
        internal static string hmn() { return "hmn"; }
        internal static string hmo() { return "hmo"; }
        internal static string hmp() { return hmz() + hmx(); }
        internal static string hmq() { return "hmq"; }
        internal static string hmr() { return gmv() + hmy(); }
        internal static string hms() { return gmv() + hhm(); }
        internal static string hmt() { return "hmt {0}"; }
        internal static string hmu() { return "hmu"; }
        internal static string hmv() { return "hmv"; }
        internal static string hmw() { return hmh(); }
        internal static string hmx() { return "hmx"; }
        internal static string hmy() { return "hmy"; }
        internal static string hmz() { return "hmz"; }
        internal static string hna() { return hnb() + grx(); }
        internal static string hnb() { return "hnb"; }
        internal static string hnc() { return "hnc {0} {1}"; }
        internal static string hnd() { return gmv() + hmz(); }
        internal static string hne() { return "hne"; }
        internal static string hnf() { return "hnf"; }
        internal static string hng() { return "hng"; }
        internal static string hnh() { return "hnh"; }
        internal static string hni() { return "hni"; }
        internal static string hnj() { return "hnj"; }
        internal static string hnk() { return "hnk"; }
        internal static string hnl() { return "hnl"; }
        internal static string hnm() { return "hnm"; }
        internal static string hnn() { return "hnn"; }
        internal static string hno() { return "hno"; }
        internal static string hnp() { return "hnp"; }
        internal static string hnq() { return "hnq"; }
        internal static string hnr() { return "hnr"; }
        internal static string hns() { return "hns"; }
        internal static string hnt() { return "hnt"; }
        internal static string hnu() { return "hnu"; }
        internal static string hnv() { return "hnv"; }
        internal static string hnw() { return "hnw"; }
        internal static string hnx() { return "hnx"; }
        internal static string hny() { return "hny"; }
        internal static string hnz() { return "hnz"; }
        internal static string hoa() { return "hoa"; }
        internal static string hob() { return "hob"; }
        internal static string hoc() { return "hoc"; }
        internal static string hod() { return "hod"; }
        internal static string hoe() { return "hoe"; }
        internal static string hof() { return "hof"; }
        internal static string hog() { return "hog"; }
        internal static string hoh() { return "hoh"; }
        internal static string hoi() { return "hoi {0}"; }
        internal static string hoj() { return "hoj"; }
        internal static string hok() { return "hok"; }
        internal static string hol() { return "hol {0}"; }
        internal static string hom() { return "hom {0}"; }
        internal static string hon() { return "hon"; }
        internal static string hoo() { return "hoo"; }
        internal static string hop() { return "hop"; }
        internal static string hoq() { return "hoq"; }
        internal static string hor() { return "hor"; }
        internal static string hos() { return "hos"; }
        internal static string hot() { return "hot"; }
        internal static string hou() { return "hou"; }
        internal static string hov() { return "hov"; }
        internal static string how() { return "how"; }
        internal static string hqo() { return "hqo"; }
        internal static string hqp() { return "hqp"; }
        internal static string hqq() { return "hqq"; }
        internal static string hqu() { return "hqu"; }
        internal static string hrb() { return "hrb"; }
        internal static string hrd() { return "hrd"; }
        internal static string hsq() { return "hsq"; }
        internal static string hte() { return hsq() + grx(); }
        internal static string hun() { return "N0"; }
        internal static string hzo() { return "hzo"; }
        internal static string ick() { return "ick"; }
        internal static string IgnoredWord1() { return "IgnoredWord1"; }
        internal static string IgnoredWord2() { return "IgnoredWord2"; }
        internal static string IgnoredWord3() { return "IgnoredWord3"; }
        internal static string ImportArchivesDialogName() { return "ImportArchivesDialogName"; }
        internal static string ImportArchivesDialogTitle() { return "ImportArchivesDialogTitle"; }
        internal static string ImportArchivesTitlePrefix() { return "ImportArchivesTitlePrefix"; }
        internal static string ImportButtonName() { return "ImportButtonName"; }
        internal static string ImportButtonText() { return "ImportButtonText"; }
        internal static string ImportButtonToolTip() { return "ImportButtonToolTip"; }
        internal static string ImportFilterTitle() { return "ImportFilterTitle"; }
        internal static string ImportMenuItem() { return "ImportMenuItem"; }
        internal static string ImportMenuTip() { return "ImportMenuTip"; }
        internal static string ImportMustBeInFilterFolder() { return "ImportMustBeInFilterFolder"; }
        internal static string ImportStartedPrefix() { return "ImportStartedPrefix"; }
        internal static string ImportStartedSuffix() { return "ImportStartedSuffix"; }
        internal static string inArchive() { return "inArchive"; }
        internal static string IncludeFilterEmpty() { return "IncludeFilterEmpty"; }
        internal static string IncludeFilterErrorPrefix() { return "IncludeFilterErrorPrefix"; }
        internal static string IndexedDescriptionId() { return "IndexedDescriptionId"; }
        internal static string IndexedDescriptionText() { return "IndexedDescriptionText"; }
        internal static string IndexedOptionId() { return "IndexedOptionId"; }
        internal static string IndexedOptionText() { return "IndexedOptionText"; }
        internal static string InfoColumn { get { return "InfoColumn"; } }
        internal static string InfoColumnToolTip { get { return "InfoColumnToolTip"; } }
        internal static string InfoLabelName() { return "InfoLabelName"; }
        internal static string InfoLabelResourceKey() { return "InfoLabelResourceKey"; }
        internal static string inm() { return "inm"; }
        internal static string inn() { return "inn {0} {1}"; }
        internal static string ino() { return "ino {0} {1}"; }
        internal static string inp() { return "inp {0}"; }
        internal static string inq() { return "inq {0} {1}"; }
        internal static string inr() { return "inr {0}"; }
        internal static string ins() { return "ins {0}"; }
        internal static string InsertPrefix() { return "["; }
        internal static string InsertSuffix() { return "]"; }
        internal static string IntoBackup() { return "IntoBackup"; }
        internal static string inu() { return "inu"; }
        internal static string inv() { return "inv"; }
        internal static string InvalidFolderMiddle() { return "InvalidFolderMiddle"; }
        internal static string InvalidFolderPrefix() { return "InvalidFolderPrefix"; }
        internal static string InvalidFolderSuffix() { return "InvalidFolderSuffix"; }
        internal static string InvalidKeyMiddle() { return "InvalidKeyMiddle"; }
        internal static string InvalidKeySuffix() { return "InvalidKeySuffix"; }
        internal static string InvalidLayoutPrefix() { return "InvalidLayoutPrefix"; }
        internal static string InvalidLayoutSuffix() { return "InvalidLayoutSuffix"; }
        internal static string InvalidRegularExpression() { return "InvalidRegularExpression"; }
        internal static string InvalidUnaryOperator { get { return "InvalidUnaryOperator"; } }
        internal static string InvalidVariableName { get { return "InvalidVariableName"; } }
        internal static string inw() { return "inw"; }
        internal static string inx() { return "inx"; }
        internal static string iny() { return "iny"; }
        internal static string inz() { return "inz"; }
        internal static string ioa() { return "ioa"; }
        internal static string iob() { return ";" + inu() + grx(); }
        internal static string ioc() { return ";" + hlu() + grx(); }
        internal static string iod() { return ";" + inv() + grx(); }
        internal static string ioe() { return ";" + inw() + grx(); }
        internal static string iof() { return ";" + inx() + grx(); }
        internal static string iog() { return ";" + iny() + grx(); }
        internal static string ioh() { return ";" + inz() + grx(); }
        internal static string ioi() { return ";" + ioa() + grx(); }
        internal static string ioj() { return "ioj"; }
        internal static string iok() { return "iok"; }
        internal static string iol() { return "iol"; }
        internal static string iom() { return "iom"; }
        internal static string ion() { return "ion"; }
        internal static string iox() { return "yyyyMMdd"; }
        internal static string iri() { return "HHmmss"; }
        internal static string itf() { return "itf"; }
        internal static string ivf() { return "yyyy-MM-dd HH:mm:ss"; }
        internal static string jjg() { return "jjg"; }
        internal static string jjo() { return "jjo"; }
        internal static string jjs() { return "jjs"; }
        internal static string jlr() { return "yyyy-MM-dd HH:mm:ss"; }
        internal static string jmb() { return "jmb"; }
        internal static string jmc() { return "jmc"; }
        internal static string jmd() { return "jmd"; }
        internal static string jme() { return "jme"; }
        internal static string jmf() { return "jmf"; }
        internal static string jmg() { return "jmg"; }
        internal static string jmh() { return "jmh"; }
        internal static string jmi() { return "jmi"; }
        internal static string jmj() { return jmi() + grx(); }
        internal static string jmk() { return "jmk"; }
        internal static string jml() { return "jml"; }
        internal static string jmm() { return "jmm"; }
        internal static string jmn() { return "jmn"; }
        internal static string jmo() { return "jmo"; }
        internal static string jmp() { return "jmp"; }
        internal static string jmq() { return "jmq"; }
        internal static string jmw() { return "jmw"; }
        internal static string jmx() { return "jmx"; }
        internal static string jnt() { return "jnt"; }
        internal static string joa() { return "joa"; }
        internal static string jot() { return "jot"; }
        internal static string jou() { return "jou"; }
        internal static string jpa() { return "jpa"; }
        internal static string jpb() { return "jpb"; }
        internal static string jpc() { return "jpc"; }
        internal static string jpd() { return "jpd"; }
        internal static string jpe() { return "jpe"; }
        internal static string jpf() { return "jpf"; }
        internal static string jpg() { return "jpg"; }
        internal static string jph() { return "jph"; }
        internal static string jpi() { return "jpi"; }
        internal static string jpj() { return "jpj"; }
        internal static string jpk() { return "jpk"; }
        internal static string jpl() { return "jpl"; }
        internal static string jpm() { return "jpm"; }
        internal static string jpn() { return "jpn"; }
        internal static string jpo() { return "jpo"; }
        internal static string jpp() { return "$" + jpq() + grx(); }
        internal static string jpq() { return "jpq"; }
        internal static string jpr() { return "jpr {0}"; }
        internal static string jps() { return "$" + jpt() + grx(); }
        internal static string jpt() { return "jpt"; }
        internal static string jqe() { return "jqe"; }
        internal static string jrw() { return "jrw"; }
        internal static string jtg() { return "jtg"; }
        internal static string jtj() { return "jtj"; }
        internal static string jxa() { return "jxa"; }
        internal static string kae() { return "kae"; }
        internal static string kaf() { return "kaf"; }
        internal static string kag() { return "kag"; }
        internal static string kai() { return "kai"; }
        internal static string kaj() { return "kaj"; }
        internal static string kal() { return "kal"; }
        internal static string kay() { return "kay"; }
        internal static string kbg() { return "kbg"; }
        internal static string kbk() { return "kbk"; }
        internal static string kcj() { return "kcj"; }
        internal static string kck() { return "kck"; }
        internal static string kcl() { return "kcl"; }
        internal static string kcm() { return "kcm"; }
        internal static string kcn() { return "kcn"; }
        internal static string kco() { return "kco {0} {1} {2}"; }
        internal static string kcp() { return "kcp"; }
        internal static string kcq() { return "kcq"; }
        internal static string kcu() { return "kcu"; }
        internal static string kcv() { return "kcv"; }
        internal static string kcw() { return "kcw"; }
        internal static string kcx() { return "kcx"; }
        internal static string keq() { return "keq"; }
        internal static string kex() { return "kex"; }
        internal static string key() { return "key"; }
        internal static string key_FileStorageResources_FixedDrive { get { return "key_FileStorageResources_FixedDrive"; } }
        internal static string key_FileStorageResources_MappedDrive { get { return "key_FileStorageResources_MappedDrive"; } }
        internal static string key_FileStorageResources_NetworkDrive { get { return "key_FileStorageResources_NetworkDrive"; } }
        internal static string key_FileStorageResources_NoImage { get { return "key_FileStorageResources_NoImage"; } }
        internal static string key_FileStorageResources_RemovableDisk { get { return "key_FileStorageResources_RemovableDisk"; } }
        internal static string key_FileStorageResources_RemovableDrive { get { return "key_FileStorageResources_RemovableDrive"; } }
        internal static string KeywordFormat() { return "KeywordFormat {0} {1} {2}"; }
        internal static string kgz() { return "kgz"; }
        internal static string kha() { return "kha"; }
        internal static string khe() { return "khe"; }
        internal static string khg() { return "khg"; }
        internal static string khh() { return "khh"; }
        internal static string khi() { return "khi"; }
        internal static string khj() { return archiveSetIndexFile(); }
        internal static string khk() { return "khk"; }
        internal static string khl() { return "khl"; }
        internal static string khm() { return "khm"; }
        internal static string khn() { return "khn"; }
        internal static string kkk() { return "kkk"; }
        internal static string kkn() { return "kkn"; }
        internal static string kko() { return "kko"; }
        internal static string kkq() { return "kkq"; }
        internal static string kkr() { return "kkr"; }
        internal static string kks() { return "kks {0}"; }
        internal static string kkt() { return "kkt"; }
        internal static string kku() { return "kku"; }
        internal static string kkv() { return "kkv"; }
        internal static string kkw() { return "kkw"; }
        internal static string kkx() { return "kkx"; }
        internal static string kky() { return "kky"; }
        internal static string kkz() { return "kkz"; }
        internal static string kla() { return "kla"; }
        internal static string klb() { return "klb"; }
        internal static string klc() { return "klc"; }
        internal static string kld() { return "kld"; }
        internal static string kle() { return "kle"; }
        internal static string klf() { return "klf"; }
        internal static string knz() { return "knz"; }
        internal static string koa() { return "koa"; }
        internal static string kob() { return "kob"; }
        internal static string koc() { return "koc"; }
        internal static string kod() { return "kod"; }
        internal static string koe() { return "koe"; }
        internal static string kof() { return "kof"; }
        internal static string kog() { return "kog"; }
        internal static string koh() { return "koh"; }
        internal static string koi() { return "koi"; }
        internal static string koj() { return "koj"; }
        internal static string kok() { return "kok"; }
        internal static string kol() { return "kol"; }
        internal static string kom() { return "kom"; }
        internal static string kon() { return "kon"; }
        internal static string koo() { return "koo"; }
        internal static string kop() { return "kop"; }
        internal static string koq() { return "koq"; }
        internal static string kor() { return "kor"; }
        internal static string kos() { return "kos"; }
        internal static string kot() { return "kot"; }
        internal static string kou() { return "kou"; }
        internal static string kov() { return "kov"; }
        internal static string kow() { return "kow"; }
        internal static string kox() { return "kox"; }
        internal static string koy() { return "koy"; }
        internal static string koz() { return "koz"; }
        internal static string kpa() { return "kpa"; }
        internal static string kpb() { return "kpb"; }
        internal static string kpc() { return "kpc"; }
        internal static string kpd() { return "kpd"; }
        internal static string kpe() { return "kpe"; }
        internal static string kpf() { return "kpf"; }
        internal static string kpg() { return "kpg"; }
        internal static string kro() { return "kro"; }
        internal static string krq() { return "krq"; }
        internal static string krr() { return "krr"; }
        internal static string krs() { return "krs"; }
        internal static string krt() { return "krt"; }
        internal static string kru() { return "kru"; }
        internal static string krv() { return "krv"; }
        internal static string krw() { return "krw"; }
        internal static string krx() { return "krx"; }
        internal static string kry() { return "kry"; }
        internal static string krz() { return "krz"; }
        internal static string ksa() { return "ksa"; }
        internal static string ksb() { return "ksb"; }
        internal static string ksc() { return "ksc"; }
        internal static string ksd() { return "ksd"; }
        internal static string kse() { return "kse"; }
        internal static string ksf() { return "ksf"; }
        internal static string ksg() { return "ksg"; }
        internal static string ksh() { return "ksh"; }
        internal static string ksi() { return "ksi {0} {1}"; }
        internal static string ksj() { return "ksj"; }
        internal static string kya() { return "kya"; }
        internal static string kyc() { return "kyc"; }
        internal static string kyd() { return iom() + kyf() + grx(); }
        internal static string kye() { return "%" + kyg() + grx(); }
        internal static string kyf() { return "kyf"; }
        internal static string kyg() { return "kyg"; }
        internal static string kyh() { return iok(); }
        internal static string kyi() { return iol(); }
        internal static string LabelSeparator() { return "LabelSeparator"; }
        internal static string Last { get { return "Last"; } }
        internal static string LastModifiedTooltipFormat() { return "yyyy-MM-dd HH:mm:ss"; }
        internal static string LastRenew { get { return "LastRenew"; } }
        internal static string LastRenewToolTip { get { return "LastRenewToolTip"; } }
        internal static string LastUpdateTimeColumn { get { return "LastUpdateTimeColumn"; } }
        internal static string LastUpdateTimeColumnToolTip { get { return "LastUpdateTimeColumnToolTip"; } }
        internal static string lb_Storage() { return "lb_Storage"; }
        internal static string LblAndName() { return "LblAndName"; }
        internal static string LblBackupWarningName() { return "LblBackupWarningName"; }
        internal static string LblBackupWarningText() { return "LblBackupWarningText"; }
        internal static string LblExcludesHelpName() { return "LblExcludesHelpName"; }
        internal static string LblExcludesHelpText() { return "LblExcludesHelpText"; }
        internal static string LblFiltersName() { return "LblFiltersName"; }
        internal static string LblFiltersText() { return "LblFiltersText"; }
        internal static string LblKeywordsName() { return "LblKeywordsName"; }
        internal static string LblKeywordsText() { return "LblKeywordsText"; }
        internal static string LblModifiedName() { return "LblModifiedName"; }
        internal static string LblModifiedText() { return "LblModifiedText"; }
        internal static string LblSaveChangesName() { return "LblSaveChangesName"; }
        internal static string LblSaveChangesTip() { return "LblSaveChangesTip"; }
        internal static string lcj() { return "lcj"; }
        internal static string lck() { return "lck"; }
        internal static string lcl() { return "lcl"; }
        internal static string lcm() { return "lcm"; }
        internal static string lcn() { return "lcn"; }
        internal static string lco() { return "lco"; }
        internal static string lcp() { return "lcp"; }
        internal static string lcq() { return "lcq"; }
        internal static string lcr() { return "lcr"; }
        internal static string lcs() { return "lcs"; }
        internal static string lct() { return "lct"; }
        internal static string lcu() { return "lcu"; }
        internal static string LeftOperandInvalid { get { return "LeftOperandInvalid"; } }
        internal static string LeftParenthesisText { get { return "("; } }
        internal static string LegendToolTipHint { get { return "LegendToolTipHint"; } }
        internal static string ler() { return "ler"; }
        internal static string LessThanOperator { get { return "<"; } }
        internal static string lfk() { return "lfk"; }
        internal static string lfl() { return hiw() + lfk() + grx(); }
        internal static string lfm() { return "lfm"; }
        internal static string lfn() { return "lfn"; }
        internal static string lfo() { return "lfo"; }
        internal static string lfp() { return "lfp"; }
        internal static string lfq() { return "lfq"; }
        internal static string lfr() { return "lfr"; }
        internal static string lfs() { return "lfs"; }
        internal static string lft() { return "lft"; }
        internal static string lfu() { return "lfu"; }
        internal static string lfv() { return "lfv"; }
        internal static string lfw() { return "lfw"; }
        internal static string lfx() { return "lfx"; }
        internal static string lfy() { return "lfy"; }
        internal static string lfz() { return "lfz"; }
        internal static string lga() { return "lga"; }
        internal static string lgb() { return "lgb"; }
        internal static string lgc() { return "lgc"; }
        internal static string lgd() { return "lgd"; }
        internal static string lge() { return "lge"; }
        internal static string lgf() { return "lgf"; }
        internal static string lgg() { return hiw() + lfu() + grx(); }
        internal static string lgh() { return hiw() + lfw() + grx(); }
        internal static string lgi() { return hiw() + lfy() + grx(); }
        internal static string lgj() { return hiw() + lga() + grx(); }
        internal static string lgk() { return "lgk"; }
        internal static string lgl() { return "lgl"; }
        internal static string lgm() { return "lgm"; }
        internal static string lgn() { return "lgn"; }
        internal static string lgo() { return "lgo"; }
        internal static string lgp() { return "lgp"; }
        internal static string lgq() { return "lgq"; }
        internal static string lgr() { return "lgr"; }
        internal static string lgs() { return "lgs"; }
        internal static string lgt() { return "lgt"; }
        internal static string lgu() { return "lgu"; }
        internal static string lgv() { return hiw() + lgq() + grx(); }
        internal static string lgw() { return hiw() + hlt() + grx(); }
        internal static string lgx() { return hiw() + lgr() + grx(); }
        internal static string lgy() { return hiw() + lgs() + grx(); }
        internal static string lhd() { return "lhd"; }
        internal static string lhh() { return "lhh"; }
        internal static string LicenseCommentText() { return "LicenseCommentText"; }
        internal static string LicenseCompanyText() { return "LicenseCompanyText"; }
        internal static string LicenseExpiredPrefix() { return "LicenseExpiredPrefix"; }
        internal static string LicenseExpiresText() { return "LicenseExpiresText"; }
        internal static string LicenseInvalidMessage() { return "LicenseInvalidMessage"; }
        internal static string LicenseMissingMessage() { return "LicenseMissingMessage"; }
        internal static string LicenseNamePrefix() { return "LicenseNamePrefix"; }
        internal static string LicenseNeverExpiresText() { return "LicenseNeverExpiresText"; }
        internal static string LicenseNoCompanyText() { return "LicenseNoCompanyText"; }
        internal static string LicenseRenewText() { return "LicenseRenewText"; }
        internal static string LicenseRevokedMessage() { return "LicenseRevokedMessage"; }
        internal static string LimitedFeatureId() { return "LimitedFeatureId"; }
        internal static string LimitedFeatureText() { return "LimitedFeatureText"; }
        internal static string lkw() { return "lkw"; }
        internal static string lkx() { return "lkx"; }
        internal static string lky() { return "lky"; }
        internal static string lkz() { return "lkz"; }
        internal static string lla() { return "lla"; }
        internal static string llb() { return "llb"; }
        internal static string llc() { return "llc"; }
        internal static string LoadErrorSeparator() { return "LoadErrorSeparator"; }
        internal static string LoadFilterErrorPrefix() { return "LoadFilterErrorPrefix"; }
        internal static string LoadingBackupsStatus() { return "LoadingBackupsStatus"; }
        internal static string LocationUnavailableSuffix() { return "LocationUnavailableSuffix"; }
        internal static string LocationUnavailableText() { return "LocationUnavailableText"; }
        internal static string LogCleanupPattern() { return "LogCleanupPattern"; }
        internal static string LogCleanupReplacement() { return "LogCleanupReplacement"; }
        internal static string LogClosedMessage() { return "LogClosedMessage"; }
        internal static string LogFileExtension() { return ".log"; }
        internal static string LogFilePrefix() { return System.IO.Path.DirectorySeparatorChar + "LogFilePrefix"; }
        internal static string LogFolderName() { return "LogFolderName"; }
        internal static string LogReplaceFirst() { return "LogReplaceFirst"; }
        internal static string LogReplaceSecond() { return "LogReplaceSecond"; }
        internal static string LogReplaceThird() { return "LogReplaceThird"; }
        internal static string LogTimeSeparator() { return "LogTimeSeparator"; }
        internal static string LongTimestampSample() { return "LongTimestampSample"; }
        internal static string LookupExceptionMessage() { return "LookupExceptionMessage"; }
        internal static string lpc() { return "lpc {0} {1}"; }
        internal static string lpd() { return "lpd"; }
        internal static string lpe() { return "lpe"; }
        internal static string lpf() { return "lpf"; }
        internal static string lpg() { return "lpg"; }
        internal static string lph() { return "lph"; }
        internal static string lpi() { return "lpi"; }
        internal static string lpj() { return "lpj"; }
        internal static string lpk() { return "lpk"; }
        internal static string lpl() { return "lpl"; }
        internal static string lpm() { return "lpm"; }
        internal static string lpn() { return "lpn"; }
        internal static string lpo() { return "lpo"; }
        internal static string lpp() { return "lpp"; }
        internal static string lpq() { return "lpq"; }
        internal static string lpr() { return "lpr"; }
        internal static string lps() { return "lps"; }
        internal static string lpt() { return "lpt"; }
        internal static string lpu() { return "lpu"; }
        internal static string lpv() { return "lpv"; }
        internal static string lpw() { return "lpw"; }
        internal static string lpx() { return "lpx"; }
        internal static string lpy() { return "lpy"; }
        internal static string lpz() { return "lpz"; }
        internal static string lqa() { return "lqa"; }
        internal static string lqb() { return "lqb"; }
        internal static string lqc() { return "lqc"; }
        internal static string lqd() { return "lqd"; }
        internal static string lqe() { return "lqe"; }
        internal static string lqf() { return "lqf"; }
        internal static string lqg() { return "lqg"; }
        internal static string lqh() { return "lqh"; }
        internal static string lqi() { return "lqi"; }
        internal static string lqj() { return "lqj"; }
        internal static string lrq() { return "lrq"; }
        internal static string lrr() { return "lrr"; }
        internal static string lrs() { return "lrs"; }
        internal static string MapFileName() { return archiveSetIndexFile(); }
        internal static string MapName { get { return "MapName"; } }
        internal static string MapNameToolTip { get { return "MapNameToolTip"; } }
        internal static string MapNumber { get { return "MapNumber"; } }
        internal static string MapNumberToolTip { get { return "MapNumberToolTip"; } }
        internal static string MappedDriveDiagEditTitlePre() { return "MappedDriveDiagEditTitlePre"; }
        internal static string MaximizeButtonName() { return "MaximizeButtonName"; }
        internal static string MaximizeToolTip() { return "MaximizeToolTip"; }
        internal static string MinusSigh { get { return "MinusSigh"; } }
        internal static string MnuField1Name() { return "MnuField1Name"; }
        internal static string MnuField2Name() { return "MnuField2Name"; }
        internal static string MnuField3Name() { return "MnuField3Name"; }
        internal static string MnuField4Name() { return "MnuField4Name"; }
        internal static string MnuField5Name() { return "MnuField5Name"; }
        internal static string MnuField6Name() { return "MnuField6Name"; }
        internal static string MnuField7Name() { return "MnuField7Name"; }
        internal static string MnuField8Name() { return "MnuField8Name"; }
        internal static string MnuField9Name() { return "MnuField9Name"; }
        internal static string MnuFieldsName() { return "MnuFieldsName"; }
        internal static string MnuFieldsText() { return "MnuFieldsText"; }
        internal static string MnuFunction10Name() { return "MnuFunction10Name"; }
        internal static string MnuFunction10Text() { return "MnuFunction10Text"; }
        internal static string MnuFunction10Tip() { return "MnuFunction10Tip"; }
        internal static string MnuFunction11Name() { return "MnuFunction11Name"; }
        internal static string MnuFunction11Text() { return "MnuFunction11Text"; }
        internal static string MnuFunction11Tip() { return "MnuFunction11Tip"; }
        internal static string MnuFunction1Name() { return "MnuFunction1Name"; }
        internal static string MnuFunction1Text() { return "MnuFunction1Text"; }
        internal static string MnuFunction1Tip() { return "MnuFunction1Tip"; }
        internal static string MnuFunction2Name() { return "MnuFunction2Name"; }
        internal static string MnuFunction2Text() { return "MnuFunction2Text"; }
        internal static string MnuFunction2Tip() { return "MnuFunction2Tip"; }
        internal static string MnuFunction3Name() { return "MnuFunction3Name"; }
        internal static string MnuFunction3Text() { return "MnuFunction3Text"; }
        internal static string MnuFunction3Tip() { return "MnuFunction3Tip"; }
        internal static string MnuFunction4Name() { return "MnuFunction4Name"; }
        internal static string MnuFunction4Text() { return "MnuFunction4Text"; }
        internal static string MnuFunction4Tip() { return "MnuFunction4Tip"; }
        internal static string MnuFunction5Name() { return "MnuFunction5Name"; }
        internal static string MnuFunction5Text() { return "MnuFunction5Text"; }
        internal static string MnuFunction5Tip() { return "MnuFunction5Tip"; }
        internal static string MnuFunction6Name() { return "MnuFunction6Name"; }
        internal static string MnuFunction6Text() { return "MnuFunction6Text"; }
        internal static string MnuFunction6Tip() { return "MnuFunction6Tip"; }
        internal static string MnuFunction7Name() { return "MnuFunction7Name"; }
        internal static string MnuFunction7Text() { return "MnuFunction7Text"; }
        internal static string MnuFunction7Tip() { return "MnuFunction7Tip"; }
        internal static string MnuFunction8Name() { return "MnuFunction8Name"; }
        internal static string MnuFunction8Text() { return "MnuFunction8Text"; }
        internal static string MnuFunction8Tip() { return "MnuFunction8Tip"; }
        internal static string MnuFunction9Name() { return "MnuFunction9Name"; }
        internal static string MnuFunction9Text() { return "MnuFunction9Text"; }
        internal static string MnuFunction9Tip() { return "MnuFunction9Tip"; }
        internal static string MnuFunctionGroup1Name() { return "MnuFunctionGroup1Name"; }
        internal static string MnuFunctionGroup1Text() { return "MnuFunctionGroup1Text"; }
        internal static string MnuFunctionGroup2Name() { return "MnuFunctionGroup2Name"; }
        internal static string MnuFunctionGroup2Text() { return "MnuFunctionGroup2Text"; }
        internal static string MnuFunctionGroup3Name() { return "MnuFunctionGroup3Name"; }
        internal static string MnuFunctionGroup3Text() { return "MnuFunctionGroup3Text"; }
        internal static string MnuFunctionsName() { return "MnuFunctionsName"; }
        internal static string MnuFunctionsText() { return "MnuFunctionsText"; }
        internal static string MnuOperator1Name() { return "MnuOperator1Name"; }
        internal static string MnuOperator1Tip() { return "MnuOperator1Tip"; }
        internal static string MnuOperator2Name() { return "MnuOperator2Name"; }
        internal static string MnuOperator2Tip() { return "MnuOperator2Tip"; }
        internal static string MnuOperator3Name() { return "MnuOperator3Name"; }
        internal static string MnuOperator3Tip() { return "MnuOperator3Tip"; }
        internal static string MnuOperator4Name() { return "MnuOperator4Name"; }
        internal static string MnuOperator4Tip() { return "MnuOperator4Tip"; }
        internal static string MnuOperator5Name() { return "MnuOperator5Name"; }
        internal static string MnuOperator5Tip() { return "MnuOperator5Tip"; }
        internal static string MnuOperator6Name() { return "MnuOperator6Name"; }
        internal static string MnuOperator6Tip() { return "MnuOperator6Tip"; }
        internal static string MnuOperator7Name() { return "MnuOperator7Name"; }
        internal static string MnuOperator7Tip() { return "MnuOperator7Tip"; }
        internal static string MnuOperator8Name() { return "MnuOperator8Name"; }
        internal static string MnuOperator8Tip() { return "MnuOperator8Tip"; }
        internal static string MnuOperatorsName() { return "MnuOperatorsName"; }
        internal static string MnuOperatorsText() { return "MnuOperatorsText"; }
        internal static string ModifiedColumnHeader() { return "ModifiedColumnHeader"; }
        internal static string MoveFailedError() { return "MoveFailedError"; }
        internal static string MoveFailedLogDetail() { return "MoveFailedLogDetail"; }
        internal static string MoveFailedLogPrefix() { return "MoveFailedLogPrefix"; }
        internal static string MoveTempFolderName() { return "MoveTempFolderName"; }
        internal static string MsbtnOperatorsName() { return "MsbtnOperatorsName"; }
        internal static string MsbtnOperatorsText() { return "MsbtnOperatorsText"; }
        internal static string MsbtnOperatorsTip() { return "MsbtnOperatorsTip"; }
        internal static string MsbtnRelocatePreviewName() { return "MsbtnRelocatePreviewName"; }
        internal static string MsbtnRelocatePreviewText() { return "MsbtnRelocatePreviewText"; }
        internal static string msg_backupElapsedTimeLast() { return "msg_backupElapsedTimeLast"; }
        internal static string msg_backupSets() { return "msg_backupSets"; }
        internal static string msg_filesCount() { return "msg_filesCount"; }
        internal static string msg_overAllBackupFiles() { return "msg_overAllBackupFiles"; }
        internal static string msg_overAllBackupFilesSkippedCount() { return "msg_overAllBackupFilesSkippedCount {0}"; }
        internal static string msg_overAllResultElapsedTime() { return "msg_overAllResultElapsedTime"; }
        internal static string msg_overallVerifiesResult() { return "msg_overallVerifiesResult {0} {1}"; }
        internal static string msg_setsCount() { return "msg_setsCount"; }
        internal static string msg_startedVerifies() { return "msg_startedVerifies"; }
        internal static string msg_verifyArchiveError() { return "msg_verifyArchiveError"; }
        internal static string msg_verifyErrorDetails() { return "msg_verifyErrorDetails"; }
        internal static string msg_verifyInBackupSet() { return "msg_verifyInBackupSet"; }
        internal static string MsgBoxExtractAllPostfix() { return "MsgBoxExtractAllPostfix"; }
        internal static string MsgBoxExtractAllPrefix() { return "MsgBoxExtractAllPrefix"; }
        internal static string MsgBoxExtractAllPrefix2() { return "MsgBoxExtractAllPrefix2"; }
        internal static string MsgBoxExtractAllPrefix3() { return "MsgBoxExtractAllPrefix3"; }
        internal static string MsgBoxExtractAllPrefix4() { return "MsgBoxExtractAllPrefix4"; }
        internal static string MsgBoxExtractAllPrefix5() { return "MsgBoxExtractAllPrefix5"; }
        internal static string MsgBoxExtractAllPrefix6() { return "MsgBoxExtractAllPrefix6"; }
        internal static string MultiplyOperator { get { return "*"; } }
        internal static string name_btnOk { get { return "name_btnOk"; } }
        internal static string name_btnRefresh { get { return "name_btnRefresh"; } }
        internal static string name_FileStoragePathControl { get { return "name_FileStoragePathControl"; } }
        internal static string name_FileStoragePathControl_btnBrowse { get { return "name_FileStoragePathControl_btnBrowse"; } }
        internal static string name_FileStoragePathControl_pictureBox1 { get { return "name_FileStoragePathControl_pictureBox1"; } }
        internal static string name_FileStoragePathControl_txtUsage { get { return "name_FileStoragePathControl_txtUsage"; } }
        internal static string name_ManageDrivesDialog { get { return "name_ManageDrivesDialog"; } }
        internal static string name_ManageDrivesDialog_btnAdd { get { return "name_ManageDrivesDialog_btnAdd"; } }
        internal static string name_ManageDrivesDialog_btnAddMappedDrive { get { return "name_ManageDrivesDialog_btnAddMappedDrive"; } }
        internal static string name_ManageDrivesDialog_btnAddNetworkShare { get { return "name_ManageDrivesDialog_btnAddNetworkShare"; } }
        internal static string name_ManageDrivesDialog_btnAddVolume { get { return "name_ManageDrivesDialog_btnAddVolume"; } }
        internal static string name_ManageDrivesDialog_btnCredentials { get { return "name_ManageDrivesDialog_btnCredentials"; } }
        internal static string name_ManageDrivesDialog_btnRemove { get { return "name_ManageDrivesDialog_btnRemove"; } }
        internal static string name_ManageDrivesDialog_btnSelectAll { get { return "name_ManageDrivesDialog_btnSelectAll"; } }
        internal static string name_ManageDrivesDialog_FileStorageGrid { get { return "name_ManageDrivesDialog_FileStorageGrid"; } }
        internal static string name_txtPath { get { return "name_txtPath"; } }
        internal static string NameAlreadyUsedSuffix() { return "NameAlreadyUsedSuffix"; }
        internal static string NameBoxId() { return "NameBoxId"; }
        internal static string NameBoxToolTip() { return "NameBoxToolTip"; }
        internal static string NameColumnHeader() { return "NameColumnHeader"; }
        internal static string NameColumnToolTip() { return "NameColumnToolTip"; }
        internal static string NameEmptyError() { return "NameEmptyError"; }
        internal static string NameExistsError() { return "NameExistsError"; }
        internal static string NameHasInvalidCharsSuffix() { return "NameHasInvalidCharsSuffix"; }
        internal static string NameInvalidError() { return "NameInvalidError"; }
        internal static string NameLabelId() { return "NameLabelId"; }
        internal static string NameLabelText() { return "NameLabelText"; }
        internal static string NameMustNotBeEmpty() { return "NameMustNotBeEmpty"; }
        internal static string NameUnchanged() { return "NameUnchanged"; }
        internal static string NegationOperandMissing { get { return "NegationOperandMissing"; } }
        internal static string NetCredDialogAddId() { return "NetCredDialogAddId"; }
        internal static string NetCredDialogCloseId() { return "NetCredDialogCloseId"; }
        internal static string NetCredDialogCloseText() { return "NetCredDialogCloseText"; }
        internal static string NetCredDialogEditId() { return "NetCredDialogEditId"; }
        internal static string NetCredDialogId() { return "NetCredDialogId"; }
        internal static string NetCredDialogListId() { return "NetCredDialogListId"; }
        internal static string NetCredDialogPanelId() { return "NetCredDialogPanelId"; }
        internal static string NetCredDialogRemoveId() { return "NetCredDialogRemoveId"; }
        internal static string NetCredDialogSplitterId() { return "NetCredDialogSplitterId"; }
        internal static string NetCredDialogTestId() { return "NetCredDialogTestId"; }
        internal static string NetCredDialogTestMessageBoxId() { return "NetCredDialogTestMessageBoxId"; }
        internal static string NetCredDialogTestPictureId() { return "NetCredDialogTestPictureId"; }
        internal static string NetCredDialogTestText() { return "NetCredDialogTestText"; }
        internal static string NetCredDialogTitle() { return "NetCredDialogTitle"; }
        internal static string NetShareDiagCustomPathToolTip() { return "NetShareDiagCustomPathToolTip"; }
        internal static string NetShareDiagEditRemoteGroup_NetworkShare() { return "NetShareDiagEditRemoteGroup_NetworkShare"; }
        internal static string NetShareDiagEditTitlePre() { return "NetShareDiagEditTitlePre"; }
        internal static string NewFilterItem() { return OperatorLess() + "NewFilterItem" + OperatorGreater(); }
        internal static string NextBackupScheduledPrefix() { return "NextBackupScheduledPrefix"; }
        internal static string NextRunIncrementalText() { return "NextRunIncrementalText"; }
        internal static string NextRunPrefix() { return "NextRunPrefix"; }
        internal static string NextRunSetText() { return "NextRunSetText"; }
        internal static string NoBackupScheduledMessage() { return "NoBackupScheduledMessage"; }
        internal static string NoNextRunMessage() { return "NoNextRunMessage"; }
        internal static string NoSourceFolders() { return "NoSourceFolders"; }
        internal static string NoSourcePath() { return "NoSourcePath"; }
        internal static string NoTargetPath() { return "NoTargetPath"; }
        internal static string NotEqualOperator { get { return "<>"; } }
        internal static string NotFoundSuffix() { return "NotFoundSuffix"; }
        internal static string NothingSelected() { return "NothingSelected"; }
        internal static string NothingSelectedForExtraction() { return "NothingSelectedForExtraction"; }
        internal static string NudMaxSizeName() { return "NudMaxSizeName"; }
        internal static string NudMaxSizeTip() { return "NudMaxSizeTip"; }
        internal static string NudMinSizeName() { return "NudMinSizeName"; }
        internal static string NudMinSizeTip() { return "NudMinSizeTip"; }
        internal static string Num2Digit { get { return "hh\\:mm"; } }
        internal static string OffString { get { return "OffString"; } }
        internal static string ok { get { return "ok"; } }
        internal static string OkButtonId() { return "OkButtonId"; }
        internal static string OkButtonName() { return "OkButtonName"; }
        internal static string OkButtonText() { return "OkButtonText"; }
        internal static string OpenFolderButtonName() { return "OpenFolderButtonName"; }
        internal static string OpenFolderButtonText() { return "OpenFolderButtonText"; }
        internal static string OpenFolderButtonToolTip() { return "OpenFolderButtonToolTip"; }
        internal static string OperandAfterOperatorMissing { get { return "OperandAfterOperatorMissing"; } }
        internal static string OperandMissing { get { return "OperandMissing"; } }
        internal static string OperatingSystemPrefix() { return "OperatingSystemPrefix"; }
        internal static string OperationCancelled() { return "OperationCancelled"; }
        internal static string Operator1() { return "Operator1"; }
        internal static string Operator10() { return "Operator10"; }
        internal static string Operator10Tip() { return "Operator10Tip"; }
        internal static string Operator11() { return "Operator11"; }
        internal static string Operator11Tip() { return "Operator11Tip"; }
        internal static string Operator12() { return "Operator12"; }
        internal static string Operator12Tip() { return "Operator12Tip"; }
        internal static string Operator13() { return "Operator13"; }
        internal static string Operator13Tip() { return "Operator13Tip"; }
        internal static string Operator14() { return "Operator14"; }
        internal static string Operator14Tip() { return "Operator14Tip"; }
        internal static string Operator15() { return "Operator15"; }
        internal static string Operator15Tip() { return "Operator15Tip"; }
        internal static string Operator1Tip() { return "Operator1Tip"; }
        internal static string Operator2() { return "Operator2"; }
        internal static string Operator2Tip() { return "Operator2Tip"; }
        internal static string Operator3() { return "Operator3"; }
        internal static string Operator3Tip() { return "Operator3Tip"; }
        internal static string Operator4() { return "Operator4"; }
        internal static string Operator4Tip() { return "Operator4Tip"; }
        internal static string Operator5() { return "Operator5"; }
        internal static string Operator5Tip() { return "Operator5Tip"; }
        internal static string Operator6() { return "Operator6"; }
        internal static string Operator6Tip() { return "Operator6Tip"; }
        internal static string Operator7() { return "Operator7"; }
        internal static string Operator7Tip() { return "Operator7Tip"; }
        internal static string Operator8() { return "Operator8"; }
        internal static string Operator8Tip() { return "Operator8Tip"; }
        internal static string Operator9() { return "Operator9"; }
        internal static string Operator9Tip() { return "Operator9Tip"; }
        internal static string OperatorExpected { get { return "OperatorExpected"; } }
        internal static string OperatorGreater() { return ">"; }
        internal static string OperatorLess() { return "<"; }
        internal static string OperatorShortcut() { return "OperatorShortcut"; }
        internal static string OrJoiner() { return "OrJoiner"; }
        internal static string OtherShortcut() { return "OtherShortcut"; }
        internal static string PathColumn { get { return "PathColumn"; } }
        internal static string PathColumnToolTip { get { return "PathColumnToolTip"; } }
        internal static string PathSeparator() { return "\\"; }
        internal static string period() { return "period"; }
        internal static string PnlContentName() { return "PnlContentName"; }
        internal static string PnlMainName() { return "PnlMainName"; }
        internal static string PnlPreviewName() { return "PnlPreviewName"; }
        internal static string PostponedToText() { return "PostponedToText"; }
        internal static string PreviewButtonPrefix() { return "PreviewButtonPrefix"; }
        internal static string PreviewHideSuffix() { return "PreviewHideSuffix"; }
        internal static string PreviewShowSuffix() { return "PreviewShowSuffix"; }
        internal static string ProductName() { return "ProductName"; }
        internal static string ProgramSettingsLabel() { return ProgramSettingsPrefix(); }
        internal static string ProgramSettingsPrefix() { return "ProgramSettings:"; }
        internal static string ProgressFormat() { return "ProgressFormat {0} {1}"; }
        internal static string PromptLabelName() { return "PromptLabelName"; }
        internal static string PromptLabelText() { return "PromptLabelText"; }
        internal static string QuotePair() { return "\"\""; }
        internal static string ReasonSeparator() { return "ReasonSeparator"; }
        internal static string RefreshButtonId() { return "RefreshButtonId"; }
        internal static string RefreshButtonName() { return "RefreshButtonName"; }
        internal static string RefreshButtonText() { return "RefreshButtonText"; }
        internal static string RefreshButtonToolTip() { return "RefreshButtonToolTip"; }
        internal static string RemoveCredentialConfirm() { return "RemoveCredentialConfirm"; }
        internal static string RemoveCredentialConfirm2() { return "RemoveCredentialConfirm2"; }
        internal static string RemoveInStatus1() { return "RemoveInStatus1"; }
        internal static string RemoveInStatus2() { return "RemoveInStatus2"; }
        internal static string RenamedPrefix() { return "RenamedPrefix"; }
        internal static string RenamedTo() { return "RenamedTo"; }
        internal static string RenameFailedPrefix() { return "RenameFailedPrefix"; }
        internal static string RenameFailedSuffix() { return "RenameFailedSuffix"; }
        internal static string RenameFilterFailed() { return "RenameFilterFailed"; }
        internal static string RenameFilterTitle() { return "RenameFilterTitle"; }
        internal static string RenameLosesChanges() { return "RenameLosesChanges"; }
        internal static string RenameMenuItem() { return "RenameMenuItem"; }
        internal static string RenameMenuTip() { return "RenameMenuTip"; }
        internal static string RenewProgress { get { return "RenewProgress"; } }
        internal static string RenewProgressToolTip { get { return "RenewProgressToolTip"; } }
        internal static string RenewStatus { get { return "RenewStatus"; } }
        internal static string RenewStatusToolTip { get { return "RenewStatusToolTip"; } }
        internal static string ReportsFolderName() { return "ReportsFolderName"; }
        internal static string ReportsSubfolderName() { return "ReportsSubfolderName"; }
        internal static string res_FileStoragePathControl_pictureBox1_Image { get { return "res_FileStoragePathControl_pictureBox1_Image"; } }
        internal static string res_FileStorageResources_imageList_ImageStream { get { return "res_FileStorageResources_imageList_ImageStream"; } }
        internal static string RestoreToolTip() { return "RestoreToolTip"; }
        internal static string ResultPrefix() { return "ResultPrefix"; }
        internal static string ResultSeparator() { return "ResultSeparator"; }
        internal static string RetentionPanelId() { return "RetentionPanelId"; }
        internal static string RightOperandInvalid { get { return "RightOperandInvalid"; } }
        internal static string RightParenthesisText { get { return ")"; } }
        internal static string RootPath() { return "RootPath"; }
        internal static string RuleLeadIn { get { return "RuleLeadIn"; } }
        internal static string RuleLeadOut { get { return "RuleLeadOut"; } }
        internal static string RunLaterName() { return "RunLaterName"; }
        internal static string RunLaterText() { return "RunLaterText"; }
        internal static string RunLaterTimeName() { return "RunLaterTimeName"; }
        internal static string RunLaterUnitName() { return "RunLaterUnitName"; }
        internal static string RunNowName() { return "RunNowName"; }
        internal static string RunNowText() { return "RunNowText"; }
        internal static string SaveAsMenuItem() { return "SaveAsMenuItem"; }
        internal static string SaveAsMenuTip() { return "SaveAsMenuTip"; }
        internal static string SaveFilterAsTitle() { return "SaveFilterAsTitle"; }
        internal static string SaveFilterDialogFilter() { return "SaveFilterDialogFilter|" + FilterFileSearchPattern(); }
        internal static string SaveFilterErrorPrefix() { return "SaveFilterErrorPrefix"; }
        internal static string SaveFilterFailed() { return "SaveFilterFailed"; }
        internal static string SaveMenuItem() { return "SaveMenuItem"; }
        internal static string SaveMenuText() { return "SaveMenuText"; }
        internal static string SaveMenuTip() { return "SaveMenuTip"; }
        internal static string SaveMustBeInFilterFolder() { return "SaveMustBeInFilterFolder"; }
        internal static string ScheduledAtText() { return "ScheduledAtText"; }
        internal static string ScheduledBackupPrefix() { return "ScheduledBackupPrefix"; }
        internal static string ScheduledForText() { return "ScheduledForText"; }
        internal static string ScheduledRunPrefix() { return "ScheduledRunPrefix"; }
        internal static string SearchHistoryLabel() { return ExplorerSearchPrefix(); }
        internal static string SearchHistorySeparator() { return "\u00A7"; }
        internal static string SelectAllCheckName() { return "SelectAllCheckName"; }
        internal static string SelectAllCheckText() { return "SelectAllCheckText"; }
        internal static string SelectAllCheckToolTip() { return "SelectAllCheckToolTip"; }
        internal static string SelectAllText() { return "SelectAllText"; }
        internal static string SelectArchivesCheckName() { return "SelectArchivesCheckName"; }
        internal static string SelectArchivesCheckText() { return "SelectArchivesCheckText"; }
        internal static string SelectArchivesCheckToolTip() { return "SelectArchivesCheckToolTip"; }
        internal static string SentenceEnd() { return "SentenceEnd"; }
        internal static string ServerLimit { get { return "ServerLimit"; } }
        internal static string ServerLimitToolTip { get { return "ServerLimitToolTip"; } }
        internal static string ServiceStateColumnName() { return "ServiceStateColumnName"; }
        internal static string SessionBackupErrorPrefix() { return "SessionBackupErrorPrefix"; }
        internal static string SessionBackupFolderName() { return "SessionBackupFolderName"; }
        internal static string SessionFileName() { return "SessionFileName"; }
        internal static string SessionFolderName() { return "SessionFolderName"; }
        internal static string SessionLineErrorPrefix() { return "SessionLineErrorPrefix"; }
        internal static string SettingsFolderName() { return "SettingsFolderName"; }
        internal static string SharedColumnNote() { return "SharedColumnNote"; }
        internal static string ShowLogId() { return "ShowLogId"; }
        internal static string ShowLogText() { return "ShowLogText"; }
        internal static string SiloDescriptionId() { return "SiloDescriptionId"; }
        internal static string SiloDescriptionText() { return "SiloDescriptionText"; }
        internal static string SiloExtension() { return ".silo"; }
        internal static string SiloOptionId() { return "SiloOptionId"; }
        internal static string SiloOptionText() { return "SiloOptionText"; }
        internal static string SimpleModeId() { return "SimpleModeId"; }
        internal static string SimpleModeText() { return "SimpleModeText"; }
        internal static string SizeColumnHeader() { return "SizeColumnHeader"; }
        internal static string SizeColumnSample() { return "SizeColumnSample"; }
        internal static string SizeColumnToolTip() { return "SizeColumnToolTip"; }
        internal static string SizeConditionFormat() { return "SizeConditionFormat {0} {1} {2} {3}"; }
        internal static string SizeRangeInvalid() { return "SizeRangeInvalid"; }
        internal static string SizeTooltipFormat() { return "N0"; }
        internal static string SizeUnit1() { return "SizeUnit1"; }
        internal static string SizeUnit2() { return "SizeUnit2"; }
        internal static string SizeUnit3() { return "SizeUnit3"; }
        internal static string SkippedSuffix() { return "SkippedSuffix"; }
        internal static string Space { get { return " "; } }
        internal static string SpaceLimitCheckId() { return "SpaceLimitCheckId"; }
        internal static string SpaceLimitCheckText() { return "SpaceLimitCheckText"; }
        internal static string SpaceLimitValueId() { return "SpaceLimitValueId"; }
        internal static string SpaceMinutes { get { return "SpaceMinutes"; } }
        internal static string SpaceRuleSeparator { get { return "$" + BackupSetSize + grx(); } }
        internal static string SpaceThreeDots { get { return "SpaceThreeDots"; } }
        internal static string SpecialColorNote() { return "SpecialColorNote"; }
        internal static string SplashScreenLabel() { return SplashScreenPrefix(); }
        internal static string SplashScreenPrefix() { return "SplashScreen:"; }
        internal static string Splitter1Name() { return "Splitter1Name"; }
        internal static string Splitter2Name() { return "Splitter2Name"; }
        internal static string StartupBannerFormat() { return "StartupBannerFormat {0} {1}"; }
        internal static string StatusColumn { get { return "StatusColumn"; } }
        internal static string StatusColumnToolTip { get { return "StatusColumnToolTip"; } }
        internal static string StatusSeparator() { return "StatusSeparator"; }
        internal static string StatusTextName() { return "StatusTextName"; }
        internal static string StatusTextToolTip() { return "StatusTextToolTip"; }
        internal static string StorageChangedFrom() { return "StorageChangedFrom"; }
        internal static string StorageChangedPrefix() { return "StorageChangedPrefix"; }
        internal static string StorageLabel() { return "StorageLabel"; }
        internal static string StorageMissingError() { return "StorageMissingError"; }
        internal static string StorageNotMovedPrefix() { return "StorageNotMovedPrefix"; }
        internal static string StoragePathCharsError() { return "StoragePathCharsError"; }
        internal static string StoragePathEmptyError() { return "StoragePathEmptyError"; }
        internal static string StoragePathId() { return "StoragePathId"; }
        internal static string StoragePathInaccessibleError() { return "StoragePathInaccessibleError"; }
        internal static string StorageUsage() { return "StorageUsage"; }
        internal static string SubtractOperator { get { return "-"; } }
        internal static string Succeeded() { return "Succeeded"; }
        internal static string Symbol1() { return "Symbol1"; }
        internal static string Symbol2() { return "Symbol2"; }
        internal static string Symbol5() { return "Symbol5"; }
        internal static string Symbol6() { return "Symbol6"; }
        internal static string Symbol7() { return "Symbol7"; }
        internal static string Symbol8() { return "Symbol8"; }
        internal static string SyntaxErrorPrefix { get { return "SyntaxErrorPrefix"; } }
        internal static string TargetSeparator() { return "TargetSeparator"; }
        internal static string TbCandidatesStatusName() { return "TbCandidatesStatusName"; }
        internal static string TbCandidatesStatusTip() { return "TbCandidatesStatusTip"; }
        internal static string TbExcludesName() { return "TbExcludesName"; }
        internal static string TbIncludesName() { return "TbIncludesName"; }
        internal static string TbKeywordsName() { return "TbKeywordsName"; }
        internal static string TbKeywordsTip() { return "TbKeywordsTip"; }
        internal static string TempFolderName() { return "TempFolderName"; }
        internal static string TempSubfolderName() { return "TempSubfolderName"; }
        internal static string text_btnAddMappedDrive { get { return "text_btnAddMappedDrive"; } }
        internal static string text_btnCredentials { get { return "text_btnCredentials"; } }
        internal static string text_btnRefresh { get { return "text_btnRefresh"; } }
        internal static string text_FileStoragePathControl_txtUsage { get { return "text_FileStoragePathControl_txtUsage"; } }
        internal static string text_ManageDrivesDialog { get { return "text_ManageDrivesDialog"; } }
        internal static string text_ManageDrivesDialog_btnAdd { get { return "text_ManageDrivesDialog_btnAdd"; } }
        internal static string text_ManageDrivesDialog_btnAddNetworkShare { get { return "text_ManageDrivesDialog_btnAddNetworkShare"; } }
        internal static string text_ManageDrivesDialog_btnAddVolume { get { return "text_ManageDrivesDialog_btnAddVolume"; } }
        internal static string text_ManageDrivesDialog_btnRemove { get { return "text_ManageDrivesDialog_btnRemove"; } }
        internal static string ti_FileVerifyErrors() { return "ti_FileVerifyErrors"; }
        internal static string TimeFormat() { return "HH:mm"; }
        internal static string TimeMaxValue() { return "23:59:00"; }
        internal static string TimeMinValue() { return "00:00:00"; }
        internal static string TimeUnitText() { return "TimeUnitText"; }
        internal static string tip_FileStoragePathControl_BrowseFolder_Message_Part_One { get { return "tip_FileStoragePathControl_BrowseFolder_Message_Part_One"; } }
        internal static string tip_FileStoragePathControl_BrowseFolder_Message_Part_Two { get { return "tip_FileStoragePathControl_BrowseFolder_Message_Part_Two"; } }
        internal static string tip_FileStoragePathControl_BrowsePath_Message_Part_One { get { return "tip_FileStoragePathControl_BrowsePath_Message_Part_One"; } }
        internal static string tip_FileStoragePathControl_BrowsePath_Message_Part_Two { get { return "tip_FileStoragePathControl_BrowsePath_Message_Part_Two"; } }
        internal static string tip_FileStoragePathControl_Path_Message_Part_One { get { return "tip_FileStoragePathControl_Path_Message_Part_One"; } }
        internal static string tip_FileStoragePathControl_Path_Message_Part_Two { get { return "tip_FileStoragePathControl_Path_Message_Part_Two"; } }
        internal static string tip_FileStoragePathControl_Point_Message_Part_One { get { return "tip_FileStoragePathControl_Point_Message_Part_One"; } }
        internal static string tip_FileStoragePathControl_Point_Message_Part_Three { get { return "tip_FileStoragePathControl_Point_Message_Part_Three"; } }
        internal static string tip_FileStoragePathControl_Point_Message_Part_Two { get { return "tip_FileStoragePathControl_Point_Message_Part_Two"; } }
        internal static string tip_ManageDrivesDialog_AddDrive { get { return "tip_ManageDrivesDialog_AddDrive"; } }
        internal static string tip_ManageDrivesDialog_btnAdd { get { return "tip_ManageDrivesDialog_btnAdd"; } }
        internal static string tip_ManageDrivesDialog_btnAddVolume { get { return "tip_ManageDrivesDialog_btnAddVolume"; } }
        internal static string tip_ManageDrivesDialog_btnCredentials { get { return "tip_ManageDrivesDialog_btnCredentials"; } }
        internal static string tip_ManageDrivesDialog_btnRefresh { get { return "tip_ManageDrivesDialog_btnRefresh"; } }
        internal static string tip_ManageDrivesDialog_btnRemove { get { return "tip_ManageDrivesDialog_btnRemove"; } }
        internal static string title_ManageDrivesDialog_Manage { get { return "title_ManageDrivesDialog_Manage"; } }
        internal static string title_ManageDrivesDialog_Select { get { return "title_ManageDrivesDialog_Select"; } }
        internal static string TitlePrefix() { return "TitlePrefix"; }
        internal static string TokenSeparator { get { return "TokenSeparator"; } }
        internal static string TokensPrefix { get { return "TokensPrefix"; } }
        internal static string TokenTextSeparator { get { return "TokenTextSeparator"; } }
        internal static string TooManyComparisons { get { return "TooManyComparisons"; } }
        internal static string ToSeparator() { return "ToSeparator"; }
        internal static string tp_SelectSet() { return "tp_SelectSet"; }
        internal static string tp_SetsBackupFilesCount() { return "tp_SetsBackupFilesCount"; }
        internal static string tp_SetsOverdueBackupFilesCount() { return "tp_SetsOverdueBackupFilesCount"; }
        internal static string TrailingTokens { get { return "TrailingTokens"; } }
        internal static string TypeColumnHeader() { return "TypeColumnHeader"; }
        internal static string TypeColumnToolTip() { return "TypeColumnToolTip"; }
        internal static string UnbalancedParentheses { get { return "UnbalancedParentheses"; } }
        internal static string UnexpectedTokenFormat { get { return "UnexpectedTokenFormat {0}"; } }
        internal static string UnitComboId() { return "UnitComboId"; }
        internal static string UnitGigabytes() { return "GB"; }
        internal static string UnitMegabytes() { return "MB"; }
        internal static string UnitTag { get { return "UnitTag"; } }
        internal static string UnknownTokenPrefix { get { return "UnknownTokenPrefix"; } }
        internal static string VariablesSuffix() { return "VariablesSuffix"; }
        internal static string VariableText { get { return "VariableText"; } }
        internal static string VersionLabel() { return FileVersionPrefix(); }
        internal static string ViewManagerLabel() { return ViewManagerPrefix(); }
        internal static string ViewManagerPrefix() { return "ViewManager:"; }
        internal static string vl_DatePattern() { return "yyyy-MM-dd HH:mm:ss"; }
        internal static string vl_FileEntryErrorState() { return "vl_FileEntryErrorState"; }
        internal static string warn_ManageDrivesDialog_SelectAllEnd { get { return "warn_ManageDrivesDialog_SelectAllEnd"; } }
        internal static string warn_ManageDrivesDialog_SelectAllMidPhrase { get { return "warn_ManageDrivesDialog_SelectAllMidPhrase"; } }
        internal static string warn_ManageDrivesDialog_SelectAllStart { get { return "warn_ManageDrivesDialog_SelectAllStart"; } }
        internal static string WarningLabelName() { return "WarningLabelName"; }
        internal static string WarningLabelText() { return "WarningLabelText"; }
        internal static string WarnOnSizeId() { return "WarnOnSizeId"; }
        internal static string WarnOnSizeText() { return "WarnOnSizeText"; }
        internal static string WindowTitleBackupHistory() { return "WindowTitleBackupHistory"; }
        internal static string WorkFolderName() { return "WorkFolderName"; }
        internal static string ZipDescriptionId() { return "ZipDescriptionId"; }
        internal static string ZipDescriptionText() { return "ZipDescriptionText"; }
        internal static string ZipExtension() { return ".zip"; }
        internal static string ZipOptionId() { return "ZipOptionId"; }
        internal static string ZipOptionText() { return "ZipOptionText"; }
        internal static string zipRestoreDebug() { return "zipRestoreDebug"; }
    }
}
