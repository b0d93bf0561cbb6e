/*
 * Extends ISObjectViewModel and both disposal interfaces with show and hide activity, next-screen
 * and finish events, headings and a back-button switch.
 */
using System;
using System.Collections.Generic;

using xpulsar.Models;
using xpulsar.Util;
using static xpulsar.SFLayout;

namespace PulsarFlow
{
    public interface IFlowViewModel : ISObjectViewModel, LUDisposable, IDisposable
    {
        event EventHandler ShowActivityEvent;
        event EventHandler HideActivityEvent;
        event EventHandler NextScreenEvent;
        event EventHandler FlowFinishEvent;
        List<HeadingStruct> HeadingStructs { get; }
        bool BackButtonEnabled { set; get; }
    }
}
