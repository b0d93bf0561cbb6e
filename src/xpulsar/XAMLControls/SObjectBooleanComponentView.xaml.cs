/*
 * Wraps the Checkbox that is the first child of the XAML StackLayout and exposes its selection and
 * edit state. When the binding context becomes a component model, it checks the object's
 * updateability, the field's editability and the layout mode to set editability and attach a
 * toggle handler. Each handler is detached by a disposable registered with the parent view model.
 * In non-display modes, toggles write the field into the object model's in-memory values.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xpulsar.Util;

namespace xpulsar.XAMLControls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SObjectBooleanComponentView: ContentView
    {
        /// <summary>
        /// Set once in the constructor. It is null if the first child is not a Checkbox; IsSelected
        /// and IsEditable then throw, while ParentDisposable checks for null.
        /// </summary>
        private Checkbox _checkbox;
        public bool IsSelected
        {
            get
            {
                return _checkbox.IsSelected;
            }
            set
            {
                _checkbox.IsSelected = value;
            }
        }

        public bool IsEditable
        {
            get
            {
                return _checkbox.IsEditable;
            }
            set
            {
                _checkbox.IsEditable = value;
            }
        }
        public Util.LUDisposable ParentDisposable
        {
            set
            {
                if (this._checkbox != null)
                {
                    _checkbox.ParentDisposable = value;
                }
            }
        }

        public SObjectBooleanComponentView()
        {
            InitializeComponent();

            // Throws if Content is not a StackLayout.
            _checkbox = (this.Content as StackLayout).Children.FirstOrDefault() as Checkbox;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or non-SObjectComponentModel context makes the next line throw.
            var model = this.BindingContext as Models.SObjectComponentModel;
            var objectModel = model.ParentViewModel.ObjectModel;
            bool isUpdatable = objectModel.IsUpdateable;
            bool isEditable = model.SuperModel.isEditable;

            // If either flag is false, no handler is attached and the checkbox keeps its current
            // editability.
            if (isUpdatable && isEditable)
            {
                if (model.ParentViewModel.LayoutMode == SFLayoutMode.LayoutModeDisplay)
                {
                    _checkbox.IsEditable = false;
                    var cb_CheckboxToggled = new CheckboxToggleHandler((s, e) => { });

                    _checkbox.CheckboxToggled += cb_CheckboxToggled;

                    // The handler stays subscribed until the parent view model runs its
                    // disposables.
                    model.ParentViewModel.AddDisposable(() => {
                        _checkbox.CheckboxToggled -= cb_CheckboxToggled;
                    });
                }
                else
                {
                    _checkbox.IsEditable = true;
                    var cb_CheckboxToggled = new CheckboxToggleHandler(async (s, e) =>
                    {

                        // Convert.ToString gives "True" or "False", so this yields "true" or
                        // "false".
                        var fvalue = Convert.ToString(_checkbox.IsSelected).ToLower();
                        var isRecurrence = model.SuperModel.Name == "IsRecurrence" || model.SuperModel.Name == "IsRecurrence2";

                        if(objectModel.SObjectType == "Event" && isRecurrence)
                        {
                            // For Event recurrence fields, only create mode saves the real state;
                            // in other modes "true" is stored even when the box is unchecked.
                            if (model.ParentViewModel.LayoutMode == SFLayoutMode.LayoutModeCreate)
                            {
                                await objectModel.SaveFieldInMemory(model.SuperModel.Name, fvalue, true);
                            }else
                            {
                                await objectModel.SaveFieldInMemory(model.SuperModel.Name, "true", true);
                            }
                                
                        }else
                        {
                            await objectModel.SaveFieldInMemory(model.SuperModel.Name, fvalue, true);
                        }                  

                    });
                    _checkbox.CheckboxToggled += cb_CheckboxToggled;

                    model.ParentViewModel.AddDisposable(() => {
                        _checkbox.CheckboxToggled -= cb_CheckboxToggled;
                    });
                }


            }
        }
    }
}
