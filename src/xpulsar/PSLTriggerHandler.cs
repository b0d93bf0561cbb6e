/*
 * Maps record lifecycle events to configured script settings and reports whether each one passed.
 * Run picks a handler by trigger action, and each handler builds a setting key from the detail
 * view model's object types. That key goes to the PSL instance created in the constructor, which
 * executes it against the current top page. The outcome is kept in Result and reduced to a
 * boolean.
 */
using System;
using System.Threading.Tasks;
using xpulsar.Models;

namespace xpulsar
{
    public class PSLTriggerHandler
    {
        public PSLResult Result { get; private set; }
        PSL _psl;

        public IObjectDetailPageViewModel DetailPVM { get; }

        public PSLTriggerHandler(IObjectDetailPageViewModel detailpvm)
        {
            if (detailpvm == null)
                throw new ArgumentNullException(nameof(detailpvm));

            DetailPVM = detailpvm;

            _psl = new PSL(detailpvm);
        }

        public async Task<bool> Run(PSLTriggerAction taction, string childObjectType = null)
        {
            // Result is cleared first so that an exception from a handler leaves it null and Run
            // returns false, instead of reporting the previous run's result.
            Result = null;

            try
            {
                switch (taction)
                {
                    case PSLTriggerAction.OnCreatePreInit:
                        Result = await OnCreate_PreInit(childObjectType);
                        break;
                    case PSLTriggerAction.OnCreate:
                        Result = await OnCreate_PostInit();
                        break;
                    case PSLTriggerAction.OnSave:
                        Result = await OnSave();
                        break;
                    case PSLTriggerAction.OnDelete:
                        Result = await OnDelete();
                        break;

                    // An unknown action counts as success: Result becomes an empty PSLResult and
                    // the method returns true without the validation check.
                    default:
                        log.Error("Invalid Trigger requested");
                        Result = new PSLResult();
                        return true;
                }
            }
            catch (Exception ex)
            {
                log.Error($"PSLTriggerHandler : {ex}");
                log.Error(ex.StackTrace);
            }

            // Only a result marked validated passes; a null Result left by a caught exception
            // falls through to false.
            if (Result != null && Result.IsValidated)
                return true;

            log.Info($"{taction} trigger issue for object Id: {DetailPVM.SObjectId}");
            return false;
        }

        private async Task<PSLResult> OnDelete()
        {
            string key = $"pulsar.onDelete.{DetailPVM.SObjectType}";
            return await _psl.ExecuteSetting(key, "", App.CurrentApp.GetTopPage(), null, false);
        }

        private async Task<PSLResult> OnSave()
        {
            string key = $"pulsar.onSave.{DetailPVM.SObjectType}";
            return await _psl.ExecuteSetting(key, "", App.CurrentApp.GetTopPage(), null, false);
        }

        private async Task<PSLResult> OnCreate_PostInit()
        {
            // With no parent type there is no parent-child key to run, so creation is treated as
            // validated.
            if (string.IsNullOrEmpty(DetailPVM.ParentObjectType))
            {
                return new PSLResult { IsValidated = true };
            }

            // For example, parent type A and object type B give the key "pulsar.onCreate.A.B".
            string key = $"pulsar.onCreate.{DetailPVM.ParentObjectType}.{DetailPVM.SObjectType}";
            return await _psl.ExecuteSetting(key, "", App.CurrentApp.GetTopPage(), null, false);
        }

        private async Task<PSLResult> OnCreate_PreInit(string childObjectType)
        {
            // The throw happens inside Run's try block, so it is logged and Run returns false.
            if (childObjectType is null)
                throw new ArgumentNullException(nameof(childObjectType));

            string key = $"pulsar.onCreate.{DetailPVM.SObjectType}.{childObjectType}.preinit";
            return await _psl.ExecuteSetting(key, "", App.CurrentApp.GetTopPage(), null, false);
        }
    }
}
