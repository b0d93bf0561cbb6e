/*
 * Turns taps on its content into link events on the bound component model. The constructor
 * attaches one tap recognizer to the content. Each binding-context change resubscribes the
 * handler, tags the content for automation and styling, and registers an unsubscribe with the
 * parent view model. A tap on a recurrence field first raises an object-link event with the
 * record's recurrence id, then the usual link event.
 */
#pragma warning disable RCS1213 // Remove unused member declaration.

using System;
using ImageCircle.Forms.Plugin.Abstractions;
using xpulsar;
using xpulsar.Models;
using xpulsar.UIHelpers;
using xpulsar.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectTextComponentView : ContentView
    {
        /// <summary>
        /// Created once and kept across binding changes, so handlers attach to the same recognizer.
        /// </summary>
        private TapGestureRecognizer _tapGestureRecognizer;

        public SObjectTextComponentView()
        {
            InitializeComponent();
            _tapGestureRecognizer = new TapGestureRecognizer();
            Content.GestureRecognizers.Add(_tapGestureRecognizer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var model = this.BindingContext as SObjectComponentModel;

            if (model == null) return;
            // Removing before adding leaves a single subscription however often the binding
            // context changes.
            _tapGestureRecognizer.Tapped -= TapGestureRecognizer_Tapped;
            _tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            Content.AutomationId = "Component:" + model.FieldName;
            Content.StyleId = model.ComponentStyleId;

            // Lets the parent view model detach the handler when it disposes.
            model.ParentViewModel.AddDisposable(() =>
            {
                _tapGestureRecognizer.Tapped -= TapGestureRecognizer_Tapped;
            });
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var model = this.BindingContext as SObjectComponentModel;

            if (model == null) return;

            // The object-link event fires here, and the link check below still runs afterwards.
            if (model.SuperModel != null && model.SuperModel.Name == "RecurrenceActivityId")
            {
                var recurrenceId = model.ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric("RecurrenceActivityId");
                model.ParentViewModel.OnObjectLinkEvent(recurrenceId, null);
            }

            var rawValue = model.ParentViewModel.ObjectModel.RawValueForFieldInMemoryExceptNumeric(model.SuperModel.Name);
            // The link event is raised only when the model enables links.
            if (model.ShouldEnableLink)
                model.ParentViewModel.OnLinkEvent(model.SuperModel, model.LinkString, null);
        }
    }
}
