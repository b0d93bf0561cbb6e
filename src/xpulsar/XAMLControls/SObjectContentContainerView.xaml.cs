/*
 * Switches this container between a detail view and a related-lists view by giving one child the
 * full container width and the other zero width. The constructor finds both children in
 * CarouselLayout. Size changes and the view model's segmented-control event both go through
 * UpdateState, which skips work when the state is unchanged, unless the size has just changed.
 * Binding a view model subscribes to its event and registers the matching unsubscribe with that
 * model.
 */
namespace xpulsar.XAMLControls {
    using System.Linq;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using xpulsar.Models;
    using xpulsar.Util;

    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SObjectContentContainerView : ContentView {
        double _height;
        double _width;
        bool forceLayoutUpdate;

        public LUDisposable ParentDisposable {
            set {
                XamlSObjectRelatedView.ParentDisposable = value;
            }
        }

        public SObjectContentContainerView()
        {
            // Starts in the details state. The first real size allocation still applies the
            // widths, because forceLayoutUpdate is true then.
            CurrentState = "Details";
			this.InitializeComponent ();
            // Children are matched by type. If several children match, the last one found wins.
            foreach (var control in this.CarouselLayout.Children)
            {
                if (control is SObjectRelatedView)
                {
                    RelatedView = control as SObjectRelatedView;
                }
                if (control is SObjectDetailView)
                {
                    DetailView = control as SObjectDetailView;
                }        
            }
        }

        private SObjectRelatedView RelatedView;
        private SObjectDetailView DetailView;
        string CurrentState;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The widths are derived from Width, so a resize must reapply them even when the state
            // itself is unchanged.
            forceLayoutUpdate = width != _width || height != _height;
            if (forceLayoutUpdate)
            {
                _width = width;
                _height = height;
            }

            if (!(BindingContext is SObjectViewModel vm)) return;

            var currentState = vm.IsShowingRelatedLists ? "Related" : "Details";
            // Skips the update until the view has a size where at least one dimension is positive.
            if (DetailView != null && (width > 0 || height > 0))
            {
                UpdateState(currentState);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var vm = BindingContext as SObjectViewModel;

            // With no view model, or a null RelatedLists, the related view stays visible.
            XamlSObjectRelatedView.IsVisible = vm?.RelatedLists?.Any() ?? true;

            if (vm == null) return;

            vm.SegmentedControlChangedEvent += SegmentedControl_Changed;
            vm.AddDisposable(() => {
                vm.SegmentedControlChangedEvent -= SegmentedControl_Changed;
            });
        }

        void ShowRelatedLists()
        {
            // The detail view collapses and the related view takes the whole width.
            // InvalidateLayout makes the layout measure the children again.
            DetailView.WidthRequest = 0;
            RelatedView.WidthRequest = Width;
            InvalidateLayout();
        }

        void HideRelatedLists()
        {
            RelatedView.WidthRequest = 0;
		    DetailView.WidthRequest = Width;
            InvalidateLayout();
        }

        protected void UpdateState (string currentState) {
            // For example, in the state "Details" with an unchanged size, this returns early.
            // After a resize, forceLayoutUpdate is true, so the widths are set again from the new
            // Width.
            if (currentState == CurrentState && !forceLayoutUpdate)
            {
                return;
            }

            CurrentState = currentState;
            
            // Any state other than "Details" shows the related lists.
            if (currentState == "Details") {
                HideRelatedLists();
            }
            else {
                ShowRelatedLists();
            }
        }

        protected void SegmentedControl_Changed (SObjectSegmentedControl control, System.EventArgs e)
        {
            UpdateState (control.CurrentState);

            var vm = BindingContext as SObjectViewModel;

            // Records the choice in the view model so that OnSizeAllocated later derives the same
            // state. Pull-to-refresh is enabled only while the details are shown.
            var showingDetails = control.CurrentState == "Details";
            vm.IsShowingRelatedLists = !showingDetails;
            vm.EnablePullToRefresh = showingDetails;
            vm.OnRefreshBottomToolbar(e);
        }

    }
}
