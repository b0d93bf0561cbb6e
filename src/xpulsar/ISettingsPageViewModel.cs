/*
 * Builds, asynchronously, a picklist page of available objects that reports a dictionary to one
 * callback on selection and calls another on cancel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Garnovia;

using Xamarin.Forms;

namespace xpulsar
{
    public interface ISettingsPageViewModel
    { 
        Task<PicklistPage> PicklistPageForAvailableObjects(Action<IDictionary<string, string>> selectedCallback, Action cancelAction);
    }
}
