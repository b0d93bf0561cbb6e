/*
 * Configures a display-mode field view from its bound model. When the binding context changes, it
 * hands the parent view model to the help button, copies the stack layout style id and sets the
 * label color. It then applies link styling. For rich text fields whose image tags need rewriting,
 * it rewrites them, stores the result in LinkString, and makes the label an underlined link whose
 * taps go to the parent view model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar;
using xpulsar.CustomRenderedControls;
using xpulsar.Models;
using xpulsar.Util;

namespace xpulsar.XAMLControls {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SObjectComponentView : Xamarin.Forms.ContentView, ILockout {
        
        public string LinkString;
        
        /// <summary>
        /// Because this is async void, ApplyLinkStyle may finish after the override returns. A
        /// binding context that is not an SObjectComponentModel makes the cast yield null, and the
        /// next line throws.
        /// </summary>
        protected override async void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            var model = this.BindingContext as SObjectComponentModel;
            XamlHelpTextButton.ParentDisposable = model.ParentViewModel;
            VerticalStackLayout.StyleId = model.StackLayoutStyleId;
            var fieldLabel = XamlFieldLabel;
            fieldLabel.TextColor = Setting.Instance.darkGrayLabelTextColor;
            await ApplyLinkStyle(fieldLabel);
        }

        private async Task ApplyLinkStyle(LULabel fieldLabel) {
            var model = this.BindingContext as SObjectComponentModel;
            var fieldInfo = model.SuperModel;
            var objModel = model.ParentViewModel.ObjectModel;
            ErrorUtil.LUAssert(model.ParentViewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay, "Assertion failure");

            // Apply special logic for Rich Text field
            if (fieldInfo.ExtraTypeInfo == "richtextarea") {
                var value = objModel.RawValueForFieldInMemoryExceptNumeric(fieldInfo.Name);
                if (LayoutUtil.ShouldRewriteImgTags(fieldInfo))
                {
                    var newValue = await LayoutUtil.RewriteImgTagsForLocalViewing(fieldInfo, value);
                    value = newValue;
                    LinkString = "RichTextField://" + value;
                    fieldLabel.TextColor = Setting.Instance.colorForLinks;
                    // Add underline for the clickable Rich Text Area field
                    fieldLabel.IsUnderlined = true;
                    // Create a tap gesture to respond to clicks in the Rich Text Field
                    var tapGesture = new TapGestureRecognizer();
                    // The lambda captures this view and the model, so removing it is handed to the
                    // parent view model rather than done here.
                    EventHandler tapGesture_Tapped = (s, e) => model.ParentViewModel.OnRTFLabelTapped(this, e);
                    tapGesture.Tapped += tapGesture_Tapped;
                    model.ParentViewModel.AddDisposable(() => tapGesture.Tapped -= tapGesture_Tapped);
                    fieldLabel.GestureRecognizers.Add(tapGesture);
                }
                // These run for every rich text field, whether or not image rewriting happened.
                fieldLabel.StyleId = fieldInfo.Name;
                fieldLabel.AutomationId = fieldLabel.StyleId;


            }
        }

        public SObjectComponentView () {
            InitializeComponent ();	
        }
    }
}
