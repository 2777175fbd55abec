/*
 * Settings for audio alerts: an on/off switch, a volume and a sound file for each latency level
 * and for lost packets, a stream URL, pitch-shift sensitivity, expected latency and vibration on
 * loss.
 */
namespace Seldevel.Model
{
    public interface IAudioSettings
    {
        bool PlayAudioAlerts { get; set; }
        float VolumeLostPacket { get; set; }
        float VolumeGoodLatency { get; set; }
        float VolumeWarningLatency { get; set; }
        float VolumeCriticalLatency { get; set; }
        string AudioFileGood { get; set; }
        string AudioFileWarning { get; set; }
        string AudioFileCritical { get; set; }
        string AudioFileLostPacket { get; set; }
        string AudioStreamUrl { get; set; }
        float PitchShiftSensitivity { get; set; }
        int ExpectedLatency { get; set; }
        bool VibrateLostPacket { get; set; }
    }
}
