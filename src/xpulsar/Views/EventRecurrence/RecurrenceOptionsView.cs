/*
 * Base panel for editing an event's recurrence inside EventRecurrencePopup. The constructor styles
 * the stack, builds subviews and refreshes their state through virtual hooks, then registers
 * itself with the popup. Subclasses override the current* getters, and updateDetails copies their
 * values into the popup's shared details object. The base getters describe a daily recurrence with
 * zero in every other field. The create* helpers build consistently styled labels, entries,
 * buttons, checkboxes and pickers for those subclasses.
 */
using Salesforce;
using Xamarin.Forms;
using xpulsar.Util;
using xpulsar.CustomRenderedControls;
using xpulsar.UIHelpers;
using xpulsar.Models;
using Xamarin.Forms.Xaml;
using Task = System.Threading.Tasks.Task;
using System.Runtime.CompilerServices;
using static xpulsar.Models.RecurrenceDetails;

namespace xpulsar.Views.EventRecurrence
{
    class RecurrenceOptionsView : StackLayout, LUDisposable
    {
        // region: LUDisposable protocol
        public void Dispose()
        {
            this.Dispose(true);
        }
        public void ManagedDispose()
        {
        }
        public bool IsDisposed { get; set; }
        public int RetainCount { get; set; }
        public LUDisposePool Pool { get; set; }
        // endregion: LUDisposable protocol
        EventRecurrencePopup popup;

        public RecurrenceOptionsView(EventRecurrencePopup popup)
        {
            this.popup = popup;
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            BackgroundColor = ViewUtil.JustAShadeDarker(PulsarStyle.SObjectEditBackgroundColor);
            Padding = new Thickness(10.0);
            // setupSubviews and updateViewState are virtual and called from this constructor, so a
            // subclass override runs before that subclass's own constructor body. Overrides can
            // rely on field initializers but not on fields assigned in the subclass constructor.
            this.setupSubviews();
            updateViewState();
            // Registration comes last, after the view is fully built.
            popup.AddDisposable(this);

        }

        /// <summary>
        /// Overwrites all six recurrence fields on popup.details from the current* getters. A
        /// subclass that overrides only some getters therefore writes the base defaults (daily and
        /// zeros) for the rest.
        /// </summary>
        public virtual void updateDetails()
        {
            popup.details.recurrenceType =  currentRecurrenceType();
            popup.details.recurrenceInterval = currentRecurrenceInterval();
            popup.details.recurrenceInstance = currentRecurrenceInstance();
            popup.details.recurrenceDayOfWeek = currentRecurrenceDayOfTheWeek();
            popup.details.recurrenceMonthOfYear = currentRecurrenceMonthOfYear();
            popup.details.recurrenceDayOfMonth = currentRecurrenceDayOfMonth();
        }

        public virtual SFRecurrenceType currentRecurrenceType()
        {
            return SFRecurrenceType.SFRecursDaily;
        }

        public virtual int currentRecurrenceInterval()
        {
            return 0;
        }

        public virtual int currentRecurrenceInstance()
        {
            return 0;
        }

        public virtual int currentRecurrenceDayOfTheWeek()
        {
            return 0;
        }

        public virtual int currentRecurrenceDayOfMonth()
        {
            return 0;
        }

        public virtual int currentRecurrenceMonthOfYear()
        {
            return 0;
        }

        public virtual void updateViews(){

        }

        protected LULabel createLabel(string text)
        {
            return new LULabel
            {
                Text = text,
                TextColor = Setting.Instance.MainTextColor,
                FontSize = Setting.Instance.mainFontSize,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
        }

        protected Entry createEntry(string placeholder)
        {
            Entry field = new Entry();
            field.Placeholder = placeholder;
            // Placeholder text uses a lighter shade of the main text colour so it stands apart
            // from typed text.
            field.PlaceholderColor = ViewUtil.LighterColor(Setting.Instance.MainTextColor);
            field.TextColor = Setting.Instance.MainTextColor;
            field.FontSize = Setting.Instance.mainFontSize;
            field.VerticalOptions = LayoutOptions.CenterAndExpand;
            field.HorizontalTextAlignment = TextAlignment.Center;
            return field;
        }

        protected LUButton createButton(string text)
        {
            return new LUButton
            {
                ParentDisposable = this,
                Text = text,
                TextColor = Setting.Instance.colorForLinks,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
        }

        protected Checkbox createCheckbox(bool selected, bool editable)
        {
            var checkbox = new Checkbox(selected, editable)
            {
                ParentDisposable = this,
                CbTextColor = Setting.Instance.MainTextColor,
                CbBorderColor = Setting.Instance.labelTextColor,
                CbFontAttributes = FontAttributes.Bold,
                CbFontSize = 25,
                Padding = new Thickness(0),
            };
            return checkbox;
        }

        protected LUPicker createPicker(string[] items)
        {
            var picker = new LUPicker();
            // A placeholder entry at index 0 is selected by default, so real items start at index
            // 1. For items {"A","B"}, selecting "B" gives SelectedIndex 2.
            picker.Items.Add(" … ");
            picker.SelectedIndex = 0;
            foreach (string i in items)
            {
                picker.Items.Add(i);
            }
            return picker;
        }

        /// <summary>
        /// Empty here; subclasses build their controls in this override, which the constructor
        /// calls.
        /// </summary>
        protected virtual void setupSubviews()
        {
         
        }

        public virtual void updateViewState()
        {
           
        }
    }
}
