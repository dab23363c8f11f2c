using System;

using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Provides data for the native ad loaded event.
    /// </summary>
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// The loaded native ad.
        /// </summary>
        public CustomNativeTemplateAd nativeAd = null;
    }
}
