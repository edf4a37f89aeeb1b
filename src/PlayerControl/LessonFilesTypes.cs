namespace PlayerControl
{
    /// <summary>
    /// Handler of LessonFilesControl.EventLessonFiles.
    /// </summary>
    public delegate void MyLessonFilesEventHandler(object sender, LessonFilesEventArgs e);

    /// <summary>
    /// The moments that EventLessonFiles reports.
    /// </summary>
    public enum EventTypeLessonFile
    {
        MyFiles,
        SessionFiles,
        HandoutFiles,
        FileListDoubleClicked,
        FileListEnterPressed,
        FileDelete,
        FileCopy,
        HandoutCreateShare,
        HandoutRequestFile
    }

    /// <summary>
    /// Which list the file area shows.
    /// </summary>
    public enum LFFileListDirectory
    {
        MyFiles,
        SessionFiles,
        HandoutFiles
    }

    /// <summary>
    /// The texts, images and buttons of LessonFilesControl that a host sets or reads.
    /// </summary>
    public enum LFControlType
    {
        MyFilesText,
        MyFilesTooltip,
        MyFilesImages,
        SessionFilesText,
        SessionFilesTooltip,
        SessionFilesImages,
        HandoutFilesText,
        HandoutFilesTooltip,
        HandoutFilesImages,
        HandoutFilesSaveAs,
        HandoutFilesReplaceFile,
        HandoutFileSaveFailed,
        LessonFilesHandoutSaveDescription,
        ButtonMyFiles,
        ButtonSessionFiles,
        ButtonHandoutFiles
    }

    /// <summary>
    /// The colours of the tab labels.
    /// </summary>
    public enum LFPropertyType
    {
        ActiveTextColor,
        InactiveTextColor,
        ActiveBackgroundColor,
        InactiveBackgroundColor
    }

    /// <summary>
    /// The commands of SetCommand.
    /// </summary>
    public enum LFCommandType
    {
        ClearFileArea,
        RefreshMyFiles,
        DeleteSelectedMyFile,
        EnableFileArea,
        DisableFileArea,
        EnableMyFiles,
        DisableMyFiles,
        EnableSessionFiles,
        DisableSessionFiles,
        ShowSessionFiles,
        HideSessionFiles,
        EnableHandoutFiles,
        DisableHandoutFiles,
        ShowHandoutFiles,
        HideHandoutFiles
    }
}
