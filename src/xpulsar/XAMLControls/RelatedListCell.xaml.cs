using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using xpulsar.Models;
using xpulsar.UIHelpers;

namespace xpulsar.XAMLControls
{
    /// <summary>
    /// One related list in the overview: its icon and its title with the row count.
    /// BindingContext is a RelatedListViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedListCell : ViewCell
    {
        public RelatedListCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The list's own icon view also sits in the related list header, and a view has one
            // parent only, so the cell draws its own label for the same icon.
            var model = BindingContext as RelatedListViewModel;
            XamlRelatedListIcon.Content = model == null ? null : PulsarStyle.IconLabel(model.RelatedListIcon(), PulsarStyle.RelatedObjectIconSize);
        }
    }
}
