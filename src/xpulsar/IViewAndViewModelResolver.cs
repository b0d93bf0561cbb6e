/*
 * Resolves a view model paired with its page for a given parameter, or a view model or page by
 * type.
 */
using System;
using Xamarin.Forms;
using xpulsar.ListViewPerformance;

namespace xpulsar {
    public interface IViewAndViewModelResolver {
        (TViewModel, IBasePage<TViewModel, TParameter>) ResolveViewModelAndPage<TViewModel, TParameter>(TParameter parameter) where TViewModel : class, IBaseViewModel<TParameter> where TParameter : class;
        IBaseViewModel ResolveViewModel(Type viewModelType);
        Xamarin.Forms.Page GetFormsPage(Type viewModelType);
    }
}
