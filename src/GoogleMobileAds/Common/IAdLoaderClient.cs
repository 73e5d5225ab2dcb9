/*
 * Ad loader contract: LoadAd starts a request, and its outcome is reported through either the
 * failure event or the custom-template-loaded event.
 */
namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs>
        OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
