/*
 * Combines the popup list, lockout, message observer and disposal roles for the home page,
 * exposing its view model, online status button and app button handler.
 */
using System;
using xpulsar.Util;

namespace xpulsar.UIHelpers
{
    public interface IHomePage : IPopupList, LUDisposable, ILockout, IMessageObserver
    {
        xpulsar.OnlineStatus.OnlineStatusButton OnlineStatusButton { get; }
        bool FirstLaunch { get; set; }
        bool IsStandardHome { get; }
        IHomePageViewModel HomePageModel { get; }
        EventHandler AppButton_Clicked { get; }
    }
}
