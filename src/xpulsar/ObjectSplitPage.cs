using System;
using System.ComponentModel;

using Xamarin.Forms;
using xpulsar.Droid.Renderers;
using xpulsar.Util;

namespace xpulsar
{
	public class ObjectSplitPage : MasterDetailPage, LUDisposable
	{
        private IObjectSplitPageViewModel _viewModel;
        public IObjectSplitPageViewModel ViewModel => _viewModel;

        public ObjectSplitPageRenderer RendererHack { get; set; }

        public ObjectSplitPage(IObjectSplitPageViewModel vm)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            _viewModel = vm;
            BindingContext = vm;

            // HACK : this has to be set before we access DetailPVM since it will init detail.
            MasterBehavior = _viewModel.MasterBehavior;
            this.SetBinding(Page.TitleProperty, "NavTitle");

            _viewModel.PropertyChanged += _viewModel_PropertyChanged;
            Action vm_DetailPVM_InitializationAction = () => { vm.MasterPage = null; };

            vm.DetailPVM.InitializationAction += vm_DetailPVM_InitializationAction;
            this.AddDisposable(() => { vm.DetailPVM.InitializationAction -= vm_DetailPVM_InitializationAction; });

            Detail = vm.DetailPage;
            Master = vm.MasterPage;

            this.AddDisposable(Detail as IDisposable);
            this.AddDisposable(Master as IDisposable);
            this.AddDisposable(ViewModel as IDisposable);

        }
        ~ObjectSplitPage()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            _viewModel.PropertyChanged -= _viewModel_PropertyChanged;
            this.Dispose(true);
        }

        public virtual void ManagedDispose()
        {
            RendererHack?.DisposeRenderer();
            RendererHack = null;
            _viewModel = null;

            BindingContext = null;

            RemoveBinding(Page.TitleProperty);

            Detail = new ContentPage() { Content = new BoxView() };
            Master = new ContentPage() { Title = "Disposing...", Content = new BoxView() };
        }

        public bool IsDisposed { get; set; } = false;
        public int RetainCount { get; set; } = 0;
        public LUDisposePool Pool { get; set; } = null;

        private void _viewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {

            if (args.PropertyName == "DetailPage")
            {
                Detail = (sender as ObjectSplitPageViewModel).DetailPage;
            }
            else if (args.PropertyName == "MasterPage")
            {
                Master = (sender as ObjectSplitPageViewModel).MasterPage;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return Detail.SendBackButtonPressed();
        }
     
    }
}
