/*
 * Declares handler types for segmented-control changes and field link taps, plus a LayoutSize enum
 * ordered xs, sm, md, lg from 0.
 */
using System;
using xpulsar.XAMLControls;

namespace xpulsar.Models
{
    using Pulsar = xpulsar.Util;
    public delegate void SegmentedControlHandler(SObjectSegmentedControl control, EventArgs args);
    public delegate void LinkEventHandler(Pulsar.SFLayoutFieldInfo info, string linkString, EventArgs e);
}

namespace xpulsar.Views.Controls
{
    public enum LayoutSize
    {
        xs,
        sm,
        md,
        lg
    }
}
