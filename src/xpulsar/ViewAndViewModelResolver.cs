using System;
using System.Linq;
using Autofac;
using Xamarin.Forms;
using xpulsar.ListViewPerformance;

namespace xpulsar
{
    /// <summary>
    /// Resolves view models and their pages from the container. A view model's page is the page
    /// class that implements IBasePage for that view model type, or failing that for its nearest
    /// base type.
    /// </summary>
    public class ViewAndViewModelResolver : IViewAndViewModelResolver
    {
        private readonly ILifetimeScope _scope;

        public ViewAndViewModelResolver(ILifetimeScope scope)
        {
            _scope = scope;
        }

        /// <summary>
        /// The view model is prepared with the parameter, given to the page, then initialized.
        /// </summary>
        public (TViewModel, IBasePage<TViewModel, TParameter>) ResolveViewModelAndPage<TViewModel, TParameter>(TParameter parameter)
            where TViewModel : class, IBaseViewModel<TParameter>
            where TParameter : class
        {
            var viewModel = _scope.Resolve<TViewModel>();
            viewModel.Prepare(parameter);

            var page = GetFormsPage(typeof(TViewModel)) as IBasePage;
            if (page != null)
            {
                page.ViewModel = viewModel;
            }

            viewModel.OnInitialize();

            return (viewModel, page as IBasePage<TViewModel, TParameter>);
        }

        public IBaseViewModel ResolveViewModel(Type viewModelType)
        {
            return _scope.Resolve(viewModelType) as IBaseViewModel;
        }

        public Page GetFormsPage(Type viewModelType)
        {
            var pageType = FindPageType(viewModelType);
            if (pageType == null)
            {
                log.Error($"ViewAndViewModelResolver: no page for {viewModelType.Name}");
                return null;
            }

            return _scope.Resolve(pageType) as Page;
        }

        private static Type FindPageType(Type viewModelType)
        {
            var pageTypes = typeof(IBasePage).Assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IBasePage).IsAssignableFrom(t))
                .ToList();

            for (var type = viewModelType; type != null; type = type.BaseType)
            {
                var pageType = pageTypes.FirstOrDefault(t => t.GetInterfaces().Any(i =>
                    i.IsGenericType
                    && i.GetGenericTypeDefinition() == typeof(IBasePage<,>)
                    && i.GetGenericArguments()[0] == type));

                if (pageType != null)
                {
                    return pageType;
                }
            }

            return null;
        }
    }
}
