/*
 * Report codes for APMSender.Send that are named rather than written as numbers. Voice failures
 * take the 1400 block: recording 1400, upload 1410, download 1420.
 */
public class APMData
{
    public const int DownloadVoiceError = 1420;
}
