/*
 * Declares delegate types for find, replace and focus handlers with sender/EventArgs signatures,
 * and for work that reports through an IProgressContext.
 */
using System;

namespace ControlLibrary
{
    public delegate void FindNextEventHandler(object sender, EventArgs e);

    public delegate void GetFocusEventHandler(object sender, EventArgs e);

    public delegate void ProgressWorkerDelegate(IProgressContext progressContext);

    public delegate void ReplaceAllEventHandler(object sender, EventArgs e);

    public delegate void ReplaceEventHandler(object sender, EventArgs e);
}
