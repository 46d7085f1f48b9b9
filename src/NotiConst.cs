/// <summary>
/// 游戏开始
/// </summary>
public class NotiConst
{
    /// <summary>
    /// Notification names are matched as plain strings, so senders and listeners must use these
    /// same constants.
    /// </summary>
    public const string START_UP = "StartUp";
    public const string DISPATCH_MESSAGE = "DispatchMessage";

    /// <summary>
    /// Names for update-flow notifications all begin with "Update".
    /// </summary>
    public const string UPDATE_MESSAGE = "UpdateMessage";
    public const string UPDATE_EXTRACT = "UpdateExtract";
    public const string UPDATE_DOWNLOAD = "UpdateDownload";
    public const string UPDATE_PROGRESS = "UpdateProgress";
    public const string UPDATE_DOWNLOAD_ERR = "UpdateDownloadErr";
}
