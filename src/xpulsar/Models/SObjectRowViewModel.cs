/*
 * Builds view models for rows of a record layout, each showing up to two fields side by side in a
 * left and a right column. The async Create factories construct a row and then await
 * BuildComponents, which turns the first two layout field entries into component models and wraps
 * each in a view from CreateComponentView. Column widths, column views and background are bindable
 * so a bound grid follows them, while the component models sit in plain fields. RefreshView
 * rebuilds one column when a named field changes, and the edit subclass gets editable views by
 * overriding CreateComponentView.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.UIHelpers;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar.Models
{
    class SObjectRowViewModel : BindableObject {
        /// <summary>
        /// The constructor is protected, so this factory is the way to get a base row; the await
        /// means the returned row already has its columns filled.
        /// </summary>
        public static async Task<SObjectRowViewModel> Create(List<SFLayoutFieldInfo> fieldList, SObjectViewModel sObjectViewModel)
        { 
            var model = new SObjectRowViewModel(sObjectViewModel);
            await model.BuildComponents(fieldList);                                        
            return model;
        }

        public readonly BindableProperty BackgroundColorProperty = BindableProperty.Create("BackgroundColor", typeof(Color), typeof(SObjectRowViewModel), default(Color));
        /// <summary>
        /// A width of zero keeps a column collapsed until BuildComponents gives it a field.
        /// </summary>
        public readonly BindableProperty LeftColumnWidthProperty = BindableProperty.Create("LeftColumnWidth", typeof(GridLength), typeof(SObjectRowViewModel), new GridLength(0));
        public readonly BindableProperty RightColumnWidthProperty = BindableProperty.Create("RightColumnWidth", typeof(GridLength), typeof(SObjectRowViewModel), new GridLength(0));

        public readonly BindableProperty LeftColumnViewProperty = BindableProperty.Create("LeftColumnView", typeof(View), typeof(SObjectRowViewModel), new StackLayout());
        public readonly BindableProperty RightColumnViewProperty = BindableProperty.Create("RightColumnView", typeof(View), typeof(SObjectRowViewModel), new StackLayout());
        public readonly BindableProperty RowHeightProperty = BindableProperty.Create("RowHeight", typeof(double), typeof(SObjectRowViewModel), (double)0);
        

        private ISObjectViewModel sObjectViewModel;
        private SObjectComponentModel leftComponentModel;
        private SObjectComponentModel rightComponentModel;


        protected SObjectRowViewModel(ISObjectViewModel sObjectViewModel) {
            // A null view model is rejected here, because IsInEditMode and every component model
            // built later read from it.
            SObjectViewModel = sObjectViewModel ?? throw new System.ArgumentNullException(nameof(sObjectViewModel));
            BackgroundColor = PulsarStyle.MainBackgroundColor;
        }

        
        /// <summary>
        /// Finds the column whose component shows fieldToRefresh, rebuilds its component model from
        /// the same layout field entry (SuperModel) and replaces both the model and the view;
        /// column widths are left as they are.
        /// </summary>
        public async Task RefreshView(string fieldToRefresh)
        {
            SObjectComponentModel componentModel = null;
            bool isLeftView = false;
            // The left column is checked first, so if both columns show the same field name only
            // the left one is rebuilt.
            if (LeftComponentModel != null && LeftComponentModel.FieldName == fieldToRefresh)
            {
                componentModel = LeftComponentModel;
                isLeftView = true;
            }
            else if (RightComponentModel != null && RightComponentModel.FieldName == fieldToRefresh)
            {
                componentModel = RightComponentModel;
                isLeftView = false;
            }

            // No match in either column means the call does nothing.
            if (componentModel != null)
            {
                var refreshedComponentModel = await SObjectComponentModel.CreateSObjectComponentModel(componentModel.SuperModel, SObjectViewModel);
                if (isLeftView)
                {
                    LeftComponentModel = refreshedComponentModel;
                    LeftColumnView = CreateComponentView(refreshedComponentModel);
                }
                else
                {
                    RightComponentModel = refreshedComponentModel;
                    RightColumnView = CreateComponentView(refreshedComponentModel);
                }
            }
        }



        /// <summary>
        /// Only the first two entries of fieldList are used; any further entries are ignored. A
        /// null list throws at the Count check.
        /// </summary>
        protected async Task BuildComponents(List<SFLayoutFieldInfo> fieldList) {
            // The right column is collapsed first so that a one-field row gives the left column
            // the whole width: with one field, left is 1* and right is 0; with two, both are 1*
            // and split the row evenly. An empty list leaves both columns at zero width.
            RightColumnWidth =  new GridLength(0);    
                                                     
            if (fieldList.Count > 0) {                
                LeftComponentModel =  await SObjectComponentModel.CreateSObjectComponentModel(fieldList[0], SObjectViewModel);
                LeftColumnView = CreateComponentView(LeftComponentModel);
                LeftColumnWidth =  new GridLength(1, GridUnitType.Star);
            }
            if (fieldList.Count > 1) {                
                RightComponentModel = await SObjectComponentModel.CreateSObjectComponentModel(fieldList[1], SObjectViewModel);
                RightColumnView =  CreateComponentView(RightComponentModel);
                RightColumnWidth = new GridLength(1, GridUnitType.Star);
            }
        }
         

        /// <summary>
        /// Overridden by the edit subclass; RefreshView and BuildComponents both go through this
        /// method, so a refreshed column keeps the same kind of view as the original one.
        /// </summary>
        public virtual View CreateComponentView(SObjectComponentModel model) => new XAMLControls.SObjectComponentView() { BindingContext = model };


        //----------------------------------------------------------------------
        // Observables properties
        //----------------------------------------------------------------------

        public ISObjectViewModel SObjectViewModel {
            get => sObjectViewModel;
            set => sObjectViewModel = value;
        }

        //----------------------------------------------------------------------

        public bool IsInEditMode => SObjectViewModel.LayoutMode != SFLayoutMode.LayoutModeDisplay;


        //----------------------------------------------------------------------

        public SObjectComponentModel LeftComponentModel {
            // A plain field, not a bindable property, so replacing it notifies no binding; only
            // the column view setters do.
            get => leftComponentModel; 
            set => leftComponentModel = value;
        }


        public SObjectComponentModel RightComponentModel {
            get => rightComponentModel;
            set => rightComponentModel = value;
        }

        public Color BackgroundColor {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

       

        public GridLength LeftColumnWidth {
            get => (GridLength)GetValue(LeftColumnWidthProperty);
            set => SetValue(LeftColumnWidthProperty, value);
        }

        public GridLength RightColumnWidth {
            get => (GridLength)GetValue(RightColumnWidthProperty);
            set => SetValue(RightColumnWidthProperty, value);
        }

        public View LeftColumnView {
            get => (View)GetValue(LeftColumnViewProperty);
            set => SetValue(LeftColumnViewProperty, value);
        }

        public View RightColumnView {
            get => (View)GetValue(RightColumnViewProperty);
            set => SetValue(RightColumnViewProperty, value);
        }

        public double RowHeight {
            get => (double)GetValue(RowHeightProperty);
            set => SetValue(RowHeightProperty, value);
        }

    }


    class SObjectEditRowViewModel : SObjectRowViewModel
    {

        /// <summary>
        /// Hides the base factory so that CreateComponentView dispatches to the edit override while
        /// the columns are built.
        /// </summary>
        public static new async Task<SObjectEditRowViewModel> Create(List<SFLayoutFieldInfo> fieldList, ISObjectViewModel sObjectViewModel)
        {
            var model = new SObjectEditRowViewModel(sObjectViewModel);
            await model.BuildComponents(fieldList);
            return model;
        }

        private SObjectEditRowViewModel(ISObjectViewModel sObjectViewModel) : base(sObjectViewModel) {
            SObjectViewModel = sObjectViewModel ?? throw new System.ArgumentNullException(nameof(sObjectViewModel));
            BackgroundColor = PulsarStyle.MainBackgroundColor;
        }


        /// <summary>
        /// The component gets an editable view, with the same component model as its binding
        /// context.
        /// </summary>
        public override View CreateComponentView(SObjectComponentModel model) => new XAMLControls.SObjectEditComponentView() { BindingContext = model };

    }
}
