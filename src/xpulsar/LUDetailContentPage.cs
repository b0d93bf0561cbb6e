/*
 * Gives a Xamarin.Forms page a bindable RefreshFields set of field names. Setting it to a non-null
 * set passes that set to the overridable RefreshLayoutFields, which does nothing by default, so
 * subclasses decide what to redraw.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using xpulsar.Util;
using Xamarin.Forms;

namespace xpulsar
{
    public class LUDetailContentPage : LUContentPage
    {
        public static readonly BindableProperty RefreshFieldsProperty =
           BindableProperty.Create(nameof(RefreshFields), typeof(HashSet<string>), typeof(LUDetailContentPage), null,
             defaultBindingMode: BindingMode.OneWay, propertyChanged: async (bindable, oldValue, newValue) =>
             {
                 var view = (LUDetailContentPage)bindable;
                 if (newValue != null)
                 {
                     // The handler is an async lambda, so SetValue can return before a subclass's
                     // refresh has finished.
                     await view.RefreshLayoutFields(newValue as HashSet<string>);
                 }
             },
             defaultValueCreator: (bindable) =>
             {
                 // Each page gets its own empty set instead of sharing one default instance.
                 return new HashSet<string>();
             });

        public HashSet<string> RefreshFields
        {
            get { return (HashSet<string>)GetValue(RefreshFieldsProperty); }
            set
            {
                try
                {
                    SetValue(RefreshFieldsProperty, value);
                }
                catch (ArgumentException ae)
                {
                    // An ArgumentException from SetValue is reported through LUAssert instead of
                    // reaching the caller.
                    ErrorUtil.LUAssert(false, "Does this still happen ? " + ae.Message);
                }
            }
        }

        public virtual Task RefreshLayoutFields(HashSet<string> fields)
        {
            return Task.FromResult(0);
        }

        public LUDetailContentPage(bool showTopToolbar = true) : base(showTopToolbar, true)
        {

        }
    }
}
