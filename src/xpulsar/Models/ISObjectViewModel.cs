/*
 * Defines the view model for a record layout screen and the delegates its events use. It exposes
 * the record's data model, the layout helper and the layout mode. It reports how many rows each
 * section has and which fields each row holds, and relays taps on buttons, links and rich text as
 * events.
 */
using System;
using System.Collections.Generic;
using xpulsar.XAMLControls;

namespace xpulsar.Models
{
    using Pulsar = xpulsar.Util;
    public delegate void LaunchDocumentEventHandler(Pulsar.DocumentButtonAction action, Dictionary<string, string> parameters, EventArgs e);
    public delegate void ObjectLinkEventHandler(string objectId, EventArgs args);
    public delegate void RTFLabelTappedHandler(SObjectComponentView rtfComponent, EventArgs e);
    public delegate void RefreshButtonHandler(EventArgs e);
    /// <summary>
    /// Passes a set of field names, so a listener can limit its refresh to those fields.
    /// </summary>
    public delegate void RefreshFieldsHandler(HashSet<string> fieldsToUpdate, EventArgs e);
    public delegate void SelectedItemChangedHandler(object sender, Xamarin.Forms.SelectedItemChangedEventArgs args);
    public delegate void ShowEditMode(object sender, EventArgs args);

    public interface ISObjectViewModel : Pulsar.LUDisposable
    {
        IObjectDataModel ObjectModel { get; }
        Pulsar.LayoutUtil LayoutUtilInstance { get; }
        SFLayoutMode LayoutMode { get; }
        string ObjectTitle { get; set; }
        bool ShowHomeButton { get; set; }

        event EventHandler BackButtonEvent;
        event EventHandler CancelButtonEvent;
        event EventHandler HomeButtonEvent;
        event ObjectLinkEventHandler ObjectLinkEvent;
        event RefreshFieldsHandler RefreshFieldsEvent;
        event RTFLabelTappedHandler RTFLabelTappedEvent;
        event EventHandler SaveButtonEvent;

        /// <summary>
        /// Takes both a section and a row index; pair it with NumberOfRowsInSection to walk every
        /// row of a section.
        /// </summary>
        List<Pulsar.SFLayoutFieldInfo> FieldsForSection(int section, int rowIndex);
        int NumberOfRowsInSection(int section);
        /// <summary>
        /// Most On methods pair with an event of matching name. HomeButtonEvent has no such method,
        /// and OnLinkEvent has no matching event here.
        /// </summary>
        void OnBackButtonTapped(EventArgs args);
        void OnCancelButtonTapped(EventArgs args);
        void OnLinkEvent(Pulsar.SFLayoutFieldInfo info, string linkString, EventArgs e);
        void OnObjectLinkEvent(string objectId, EventArgs args);
        void OnRefreshFields(HashSet<string> fieldsToUpdate, EventArgs args);
        void OnRTFLabelTapped(SObjectComponentView sender, EventArgs args);
        void OnSaveButtonTapped(EventArgs args);
    }
}
