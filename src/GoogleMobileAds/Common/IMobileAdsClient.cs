namespace GoogleMobileAds.Common
{
    /// <summary>
    /// MobileAds client.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Initializes the Google mobile ad SDK.
        /// </summary>
        void Initialize(string appId);

        /// <summary>
        /// Sets the volume of unplayed ad media to scale. Supported on Unity only. Does not alter
        /// noises from other sources beyond ad media.
        /// </summary>
        void SetApplicationVolume(float volume);

        /// <summary>
        /// Mutes or unmutes app volume during and before ad media. Matches AVAudioSession language when
        /// unmuted. Preserves mixed audio. Note: AVSession must be "Playback" with option
        /// MixWithOthers or "soloAmbient" for this to work.
        /// </summary>
        void SetApplicationMuted(bool muted);

        /// <summary>
        /// Sets allowed continued ad media play while app is in background.
        /// </summary>
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
