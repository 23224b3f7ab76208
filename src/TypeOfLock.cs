/// <summary>
/// How a locked select item is opened: by paying its price in currency, or by watching a rewarded
/// video.
/// </summary>
public enum TypeOfLock
{
    Currency,
    Video
}
