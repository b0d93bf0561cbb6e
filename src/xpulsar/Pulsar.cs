/*
 * Static entry points for showing, listing, editing, updating and creating objects, and for
 * running quick actions. UI work is run through Hlp.MainThreadActionAsync, and exceptions there
 * are logged rather than rethrown. EditObject reuses ShowObject in edit mode. UpdateObject builds
 * an edit view model without showing it, writes the changes in memory, validates, saves and
 * reports through its callback. CreateObject opens a create-mode page seeded with initial values.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Garnovia;
using xpulsar.Util;
using System.Threading.Tasks;
using xpulsar.Navigation;
using xpulsar.Windows.Shared;
using xpulsar.Models;

namespace xpulsar
{
    public class Pulsar
    {

        public async static Task ShowObject(
            string objectType,
            string objectId,
            IDictionary<string, string> defaultValues = null,
            bool shouldSkipSetting = false,
            SFLayoutMode mode = SFLayoutMode.LayoutModeDisplay,
            SFLayout layout = null,
            Action<bool, string> dismissCompletion = null)
        {
            // An exception is only logged, so dismissCompletion is not called in that case.
            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    string requestObejctType = objectType;

                    await ViewUtil.PushDetailPageForObject(objectId, requestObejctType, defaultValues, shouldSkipSetting, mode, layout, dismissCompletion);
                }
                catch (Exception ex)
                {
                    string errMsg = "Pulsar_viewObject : " + ex.Message;
                    log.Error(errMsg);
                }
            });
        }

        public async static Task ShowList(string objectType,
                                          Action<IDictionary<string, string>> selectionCallback = null,
                                          Action cancelAction = null,
                                          bool showScanBarcode = true,
                                          string whereClause = null,
                                          string listviewId = null)
        {

            // These lines run before the main-thread switch and outside the try, so a failure here
            // reaches the caller. The title is the Select resource text, a space, and the object's
            // label.
            var sfSubsystem = App.currentSession.SfSub;
            var sobject = sfSubsystem.safeGetSObject(objectType);
            string title = Resources.AppResources.Select + " " + sobject.getLabel();

            await Hlp.MainThreadActionAsync(async () =>
            {
                try
                {
                    var rlp = ReferenceListPageViewModel.GetReferenceListPage(title, objectType, selectionCallback, cancelAction, showScanBarcode, whereClause, listviewId);
                    await LUNavigation.PushAsync(rlp);
                }
                catch (Exception ex)
                {
                    log.Error("JSAPI_lookupobject : " + ex.Message);
                }
            });
        }
        public static async Task EditObject(string objectType, string objectId, Dictionary<string, string> changesToApply, Action<bool, string> afterEdit)
        {
            await Pulsar.ShowObject(objectType, objectId,
                                    changesToApply,
                                    shouldSkipSetting: false,
                                    mode: SFLayoutMode.LayoutModeEdit,
                                    layout: null,
                                    dismissCompletion: afterEdit);
        }
        public static async Task UpdateObject(string objectType, string objectId, IDictionary<string, string> changesToApply, Action<bool, string> afterUpdate)
        {
            log.Info("Pulsar update: " + objectType + ", " + objectId);

            // The view model is created but never pushed, so the whole update happens without
            // showing a page.
            var ospvm = await ObjectSplitPageViewModel.Factory(objectType, objectId, SFLayoutMode.LayoutModeEdit, null);

            // Each change is awaited in turn before validation, so the check below sees all of
            // them.
            foreach (string key in changesToApply.Keys)
            {
                string val;
                if (changesToApply.TryGetValue(key, out val))
                {
                    await ((IObjectDataModel)ospvm.DetailPVM).SaveFieldInMemory(key, val);
                }
            }

            if (ospvm.DetailPVM.ObjectDidPassValidation(out string headline, out string errorMessage))
            {
                var b = false;
                // If the save returns false, afterUpdate is called with false.
                var ret = await ospvm.DetailPVM.SaveButtonPressedAsync(b);
                if (ret)
                {
                    afterUpdate(true, objectId);
                }
                else
                {
                    afterUpdate(false, objectId);
                }
            }
            else
            {
                // The callback reports failure before the alert is shown, so it does not wait for
                // the user.
                afterUpdate(false, objectId);
                await ErrorUtil.ShowAlert(headline, errorMessage);
            }
        }
        public static async Task CreateObject(string objectType, IDictionary<string, string> initialValues, Action<bool, string> afterCreate)
        {
            log.Info("Pulsar Create: " + objectType);

            SFObjectInfo sfInfo;
            // If no object info is found for the type, the method returns without calling
            // afterCreate.
            if (SFObjectInfo.GetSFObjectInfo(objectType, out sfInfo))
            {
                // Writes into the caller's dictionary, and only when RecordTypeId is absent, so a
                // value the caller supplied is kept.
                if (!initialValues.TryGetValue("RecordTypeId", out _))
                {
                    initialValues["RecordTypeId"] = LayoutUtil.MASTER_RECORDTYPE_ID;
                }
                await Hlp.MainThreadActionAsync(async () =>
                {
                    try
                    {
                        await ViewUtil.PushDetailPageForObject(null, objectType, initialValues, false, SFLayoutMode.LayoutModeCreate, null, afterCreate);
                    }
                    catch (Exception ex)
                    {
                        string errMsg = "Pulsar Create : " + ex.Message;
                        log.Error(errMsg);
                        // Unlike ShowObject, this path also reports failure to the callback, with
                        // a null id.
                        afterCreate(false, null);
                    }
                });
            }
        }

        public static void ExecuteQuickAction(string quickActionName, string contextId, Dictionary<string, string> defaultValues = null, Action<bool, string> completion = null)
        {
            // Forwards the caller's arguments, followed by fixed values false and null.
            QuickActionUtil.ExecuteQuickAction(quickActionName, contextId, defaultValues, completion, false, null);
        }
    }
}
