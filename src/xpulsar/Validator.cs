/*
 * Runs the validation steps that gate object actions (edit, save, delete, convert, child create,
 * and dismissing a multi-create page) by executing named PSL settings and, for save, the object
 * type's SFDC validation rules. Each Validator is bound at construction to either a detail page
 * view model or a multi-edit view model, and that choice fixes which actions Validate accepts.
 * Validate records every requested action in a history list, runs local PSL first for detail
 * pages, then dispatches to a per-action method that builds a setting name from the object type. A
 * failed result pops the recorded action, while a successful BeforeDelete stays on the history and
 * blocks all later validations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Garnovia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using xpulsar.Models;
using xpulsar.Util;
using AppResources = Resources.AppResources;

namespace xpulsar
{
    /// <summary>
    /// Validator is a wrapper around the Pulsar Setting Language.
    /// It translates Pulsar Setting Language results into actions.
    /// </summary>
    public partial class Validator
    {
        public IObjectDetailPageViewModel DetailPVM { get; }
        public MultiEditPageViewModel MultiEditPVM { get; }
        /// <summary>
        /// One PSL instance serves every validation of this Validator; beforeDelete reads its
        /// AlertShown after execution.
        /// </summary>
        PSL _psl;

        /// <summary>
        /// Stack of requested actions: it is pushed through the ActionState setter and popped by
        /// RollbackState. It is created on the first push.
        /// </summary>
        List<ValidationAction> StateHistory;

        /// <summary>
        /// The getter reads the top of the history or None when empty; the setter pushes rather
        /// than replaces.
        /// </summary>
        ValidationAction ActionState
        {
            get
            {
                if (StateHistory != null && StateHistory.Count > 0)
                    return StateHistory[StateHistory.Count - 1];
                else
                    return ValidationAction.None;
            }
            set
            {
                if (StateHistory == null)
                    StateHistory = new List<ValidationAction>();
                StateHistory.Add(value);
            }
        }

        /// <summary>
        /// The action before the current one.
        /// </summary>
        ValidationAction PreviousState
        {
            // Returns None until at least two actions have been recorded.
            get
            {
                if (StateHistory != null && StateHistory.Count > 1)
                    return StateHistory[StateHistory.Count - 2];
                else
                    return ValidationAction.None;
            }
        }

        /// <summary>
        /// Set once by the constructor and selects the dispatch branch in Validate.
        /// </summary>
        ValidationTarget _validationTarget;

        /// <summary>
        /// Targets a single object's detail page; only the Detail branch of Validate uses
        /// DetailPVM.
        /// </summary>
        public Validator(IObjectDetailPageViewModel detailpvm)
        {
            if (detailpvm == null)
                throw new ArgumentNullException(nameof(detailpvm));
            DetailPVM = detailpvm;
            _psl = new PSL(detailpvm);
            _validationTarget = ValidationTarget.Detail;
        }

        /// <summary>
        /// Targets the multi-edit page, where MultiCreateBeforeDismiss is the only action Validate
        /// accepts.
        /// </summary>
        public Validator(MultiEditPageViewModel multiEditPVM)
        {
            if(multiEditPVM == null)
                throw new ArgumentNullException(nameof(multiEditPVM));
            MultiEditPVM = multiEditPVM;
            _psl = new PSL(multiEditPVM);
            _validationTarget = ValidationTarget.MultiCreate;
        }

        /// <summary>
        /// Returns true only when the final PSLResult is non-null with IsValidated set. Every other
        /// outcome logs, pops the recorded action and returns false.
        /// </summary>
        public async Task<bool> Validate(ValidationAction vaction, string childObjectType = null)
        {
            // Delete validations happen only once -- at the detail page level --
            // don't run any other validations after this kind of validation has been run
            if (ActionState == ValidationAction.BeforeDelete)
                return false;

            // Pushed before any work runs, so the action stays recorded only if validation
            // succeeds.
            ActionState = vaction;
            
            PSLResult result = null;

            if (_validationTarget == ValidationTarget.Detail)
            {
                // Local PSL entries must all pass before the setting for the action runs. If local
                // validation fails, the switch is skipped and the failing result decides the
                // outcome.
                result = await performLocalValidation(vaction);
                if (result != null && result.IsValidated)
                {
                    switch (vaction)
                    {
                        case ValidationAction.BeforeEdit:
                            result = await beforeEdit();
                            break;
                        case ValidationAction.BeforeSave:		            
                            result = await beforeSave();
                            break;
                        case ValidationAction.BeforeDelete:
                            result = await beforeDelete();
                            break;
                        case ValidationAction.BeforeConvert:
                            result = await beforeConvert();
                            break;
                        case ValidationAction.BeforeChildCreate:
                            result = await beforeChildCreate(childObjectType);
                            break;
                        // None or an unlisted action throws after the push, so no rollback happens
                        // for it.
                        case ValidationAction.None:
                        default:
                            log.Error("Invalid Validation requested");
                            throw new ArgumentNullException(nameof(vaction));
                    }
                }
            }
            else if (_validationTarget == ValidationTarget.MultiCreate)
            {
                switch (vaction)
                {
                    case ValidationAction.MultiCreateBeforeDismiss:
                        result = await beforeMultiCreateDismiss();
                        break;
                    case ValidationAction.None:
                    default:
                        log.Error("Invalid Validation requested");
                        throw new ArgumentNullException(nameof(vaction));
                }
            }
            else
            {
                log.Error(string.Format("Invalid Validation Target ({0})", _validationTarget));
                throw new Exception("unknown validation target");
            }
            
            if (result != null && result.IsValidated == true)
                return true;

            if (_validationTarget == ValidationTarget.Detail)
                log.Info(string.Format("{0} validation issue for object Id: {1}", vaction, DetailPVM.SObjectId));
            else if(_validationTarget == ValidationTarget.MultiCreate)
                log.Info(string.Format("{0} multi edit validation issue for object type: {1}", vaction, MultiEditPVM.SObjectType));

            // Pops the action pushed above so a failed attempt does not affect the BeforeDelete
            // check of the next call.
            RollbackState();
            return false;
        }

        /// <summary>
        /// Removes the most recent history entry and expects at least one to exist.
        /// </summary>
        public void RollbackState()
        {
            StateHistory.RemoveAt(StateHistory.Count - 1);
        }

        /// <summary>
        /// Starts from a validated result, so an object with no local PSL for the action passes. It
        /// stops at the first null or failing result and returns that result.
        /// </summary>
        async Task<PSLResult> performLocalValidation(ValidationAction vaction)
        {
            var result = new PSLResult()
            {
                IsValidated = true,
            };
            
            foreach (var psl in DetailPVM.GetLocalPSLForValidationAction(vaction))
            {
                result = await _psl.Execute(psl, "", App.CurrentApp.GetTopPage(), null, null, true);
                if (result == null || !result.IsValidated)
                    break;
            }

            return result;
        }

        /// <summary>
        /// Prefers the "pulsar.onCreate" setting name. For a parent type Account and child Contact,
        /// it checks "pulsar.onCreate.Account.Contact".
        /// </summary>
        async Task<PSLResult> beforeChildCreate(string childObjectType)
        {
            if (childObjectType == null)
                throw new ArgumentNullException(nameof(childObjectType));

            PSLResult result;
            string value = null;

            // just looking for the presence of the setting here:
            string settingName = "pulsar.onCreate." + DetailPVM.SObjectType + "." + childObjectType;
            bool exists = Setting.Instance.GetSetting(settingName, ref value);
            // When the new name is absent, the legacy name is executed without checking whether
            // that setting exists.
            if (!exists)
            {
                // try the legacy version:
                settingName = "pulsar.validation.onCreate." + DetailPVM.SObjectType + "." + childObjectType;
            }

            result = await _psl.ExecuteSetting(settingName, "", App.CurrentApp.GetTopPage(), null, true);

            return result;
        }

        async Task<PSLResult> beforeDelete()
        {
            // deletion validations are THE ONLY CASE
            // in which we can execute Validation delete operations
            // all other validations are assumed to not have user context
            // as they're just decision point validations

            string settingName = "pulsar.beforeDelete." + DetailPVM.SObjectType;

            PSLResult result;

            result = await _psl.ExecuteSetting(settingName, "", App.CurrentApp.GetTopPage(), null, false);

            // Copies whether PSL already showed an alert onto the view model, for use after the
            // delete validation.
            DetailPVM.BeforeDeleteValidationAlertAlreadyShown = _psl.AlertShown;

            return result;
        }

        /// <summary>
        /// Unlike the other actions, no page is passed to the PSL execution here.
        /// </summary>
        async Task<PSLResult> beforeEdit()
        {
            string settingName = "pulsar.beforeEdit." + DetailPVM.SObjectType;

            PSLResult result;

            result = await _psl.ExecuteSetting(settingName, "", null, null, false);

            return result;
        }

        async Task<PSLResult> beforeConvert()
        {
            string settingName = "pulsar.beforeConvert." + DetailPVM.SObjectType;

            PSLResult result;

            result = await _psl.ExecuteSetting(settingName, "", App.CurrentApp.GetTopPage(), null, false);

            return result;
        }

        /// <summary>
        /// Defaults to a validated, executed result, so a type with neither a beforeSave setting
        /// nor SFDC rules passes.
        /// </summary>
        async Task<PSLResult> beforeSave()
        {
            var result = new PSLResult()
            {
                IsValidated = true,
                DidExecute = true,
            };

            //
            // Evaluate Pulsar Validation Rules first:
            //
            string settingName = "pulsar.beforeSave." + DetailPVM.SObjectType;

            string value = null;
            bool exists = Setting.Instance.GetSetting(settingName, ref value);
            if (exists)
            {
                result = await _psl.ExecuteSetting(settingName, "", App.CurrentApp.GetTopPage(), null, false);
                // A failing PSL result or a PSL-driven delete ends the save validation before any
                // SFDC rules are evaluated.
                if (!result.IsValidated)
                    return result;

                if (result.DidDeleteObject)
                {
                    // we succeeded in running delete on the object...
                    return result;
                }
            }

            //
            // Now evaluate SFDC validation rules:
            //
            IList<ValidationRule> rules = Setting.Instance.GetSFDCValidationRules(DetailPVM.SObjectType);

            if (rules.Count > 0)
            {
                // Object data is refreshed once before the rules run, so the formulas see the
                // current field values.
                DetailPVM.RefreshObjectData();

                log.Info(string.Format("Running {0} SFDC ValidationRule(s) on {1} save...", rules.Count, DetailPVM.SObjectType));

                foreach (var rule in rules)
                {
                    ErrorContainer errors = new ErrorContainer();

                    log.Debug("Evaluating formula for " + rule.ValidationName + " ValidationRule ...");

                    SFDCFormulaResult fresult;
                    // A fresh ErrorContainer is used for each rule, so errors from one rule are
                    // not carried into the next.
                    bool evaluated = SFDCUtil.EvalFormula(errors, DetailPVM.SObjectType, DetailPVM.SObjectData,
                        rule.errorConditionFormula,
                        2u,
                        out fresult);

                    if (evaluated)
                    {
                        if (fresult.type == formula_res_t.RESULT_BOOL)
                        {
                            // The formula is an error condition: false means this rule passes.
                            // True shows the rule's message and fails the save, and no later rules
                            // are checked.
                            if (!fresult.b)
                                continue;

                            await ErrorUtil.ShowAlert(AppResources.Validator_beforeSave_Validation_Rule_Evaluation_Error, rule.ErrorMessage ?? "", null, "", null);
                            result.IsValidated = false;
                            break;
                        }

                        // An evaluated result that is not boolean, like a failed evaluation, falls
                        // through to the errflags logging below. Only the first matching flag is
                        // logged, and the loop then moves on without failing validation.
                        ErrorUtil.LUAssert(fresult.type == formula_res_t.RESULT_BOOL, "Assertion failure");
                    }

                    // various evaluation errors, we want to log these errors both on remote and locally on device...
                    // alow the user to understand something might be wrong with release setup / usage setup...

                    if ((fresult.errflags & 1u) != 0)
                    {
                        log.Error("ValidationRule '" + rule.ValidationName + "' (" + rule.Id + ") did not parse");
                    }
                    else if ((fresult.errflags & 8192u) != 0)
                    {
                        log.Error("ValidationRule '" + rule.ValidationName + "' (" + rule.Id + ") did not evaluate; missing SObject, maybe you need to sync it?");
                    }
                    else if ((fresult.errflags & 16384u) != 0)
                    {
                        log.Error("ValidationRule '" + rule.ValidationName + "' (" + rule.Id + ") did not evaluate; missing SObject field");
                    }
                    else
                    {
                        log.Error(string.Format("ValidationRule '{0}' ({1}) did not evaluate ({2})", rule.ValidationName, rule.Id, fresult.errflags));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the dismiss setting named after the multi-edit page's object type and returns its
        /// result unchanged.
        /// </summary>
        async Task<PSLResult> beforeMultiCreateDismiss()
        {
            string settingName = "pulsar.beforeMultiCreateDismiss." + MultiEditPVM.SObjectType;
            PSLResult result;
            result = await _psl.ExecuteSetting(settingName, "", App.CurrentApp.GetTopPage(), null, false);
            return result;
        }
    }
}
