/*
 * Builds the standard top toolbar for a page: a back control that pops one page, and a right
 * control chosen by the page's home-button flag. When the page's view model is in edit mode, the
 * toolbar is switched to edit mode and recolored with the main background and blue colors.
 */
using System;
using Acr.UserDialogs;
using Xamarin.Forms;
using xpulsar.Navigation;
using xpulsar.Util;
using Application = Xamarin.Forms.Application;

namespace xpulsar.ListViewPerformance
{
    public static class ContentPageExtensions
    {
        public static TopToolbar GetStandardNavigationToolbar(this IBasePage page, string pageTitle)
        {
            LabelTextFamily backArrow = new LabelTextFamily(LightningUtilityIcon.UtilityBack);
            Action backTapped = async () => { await LUNavigation.PopAsync(); };

            LabelTextFamily rightLabel = null;
            Action rightLabelTapped = null;

            if (page.ShowHomeButton)
            {
                rightLabel = new LabelTextFamily(LightningUtilityIcon.UtilityHome);
                rightLabelTapped = async () => { await LUNavigation.PopAllPages(); };
            }
            else
            {
                // Without a home button, the back control shows the localized Cancel text instead
                // of the arrow, but its tap still pops one page.
                backArrow = new LabelTextFamily(Resources.AppResources.Cancel, Setting.Instance.FontFamilyRegular);
                // The right control becomes a non-breaking space whose tap does nothing, so
                // nothing visible or actionable appears there.
                rightLabel = new LabelTextFamily("\u00A0", Font.Default.FontFamily);
                rightLabelTapped = () => { };
            }

            TopToolbar toolbar = new TopToolbar(page, pageTitle, backTapped, backArrow, rightLabelTapped, rightLabel);
            if (page.ViewModel.IsInEditMode)
            { 
                toolbar.IsInEditMode = true;
                toolbar.OverrideToolBarColorScheme(Setting.Instance.MainBackgroundColor,
                                                   Setting.Instance.PulsarBlueColor);
            }

            return toolbar;
        }
    }
}
