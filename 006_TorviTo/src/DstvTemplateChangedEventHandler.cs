/*
 * Declares an event delegate with the usual sender and EventArgs pair.
 */
using System;

namespace TorviTo
{
    public delegate void DstvTemplateChangedEventHandler(object sender, EventArgs e);
}
