/*
 * Builds an object-type picklist page off the UI thread. Each SObject type that has SFObjectInfo
 * becomes a row mapping the view model's item-name key to its label and "objectType" to the type
 * name. Types without info are skipped.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Threading.Tasks;
using Garnovia;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using Resources;
using Salesforce;
using Xamarin.Forms;
using xpulsar.UIHelpers;
using xpulsar.Util;

namespace xpulsar {
	class SettingsPageViewModel : ISettingsPageViewModel {
		public Task<PicklistPage> PicklistPageForAvailableObjects(Action<IDictionary<string, string>> selectedCallback, Action cancelAction) {
			return Task.Run<PicklistPage>(() => {
				var subsystem = App.currentSession.SfSub;
				var allObjects = subsystem.getSObjectTypes();
				var items = new List<IDictionary<string, string>>();
				var vm = new PicklistPageViewModel("");
				foreach (var name in allObjects) {
					SFObjectInfo info;
					if (SFObjectInfo.GetSFObjectInfo(name, out info)) {
						var itemDictionary = new Dictionary<string, string>();
						itemDictionary.Add(vm.ItemName, info.Label());
						itemDictionary.Add("objectType", name);
						items.Add(itemDictionary);
					}
				}
				vm.Items = items;
				vm.selectedPicklistItem = selectedCallback;
				vm.NavTitle = $"{AppResources.Choose} {AppResources.Object}";
				vm.cancelAction = cancelAction;

				// The page is created on the main thread. Task.Run unwraps this inner task, so the
				// returned task completes only after the page exists.
				var tcs = new TaskCompletionSource<PicklistPage>();
				Device.BeginInvokeOnMainThread(() => {
					var page = new PicklistPage(vm, false);
					tcs.SetResult(page);
				});
				return tcs.Task;
			});

		}
	}
}
