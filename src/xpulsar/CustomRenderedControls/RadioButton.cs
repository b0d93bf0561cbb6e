/*
 * Declares the sender-plus-EventArgs handler signature for radio toggle events.
 */
using System;

namespace xpulsar.CustomRenderedControls
{
    public delegate void RadioToggleHandler(object sender, EventArgs e);
}
