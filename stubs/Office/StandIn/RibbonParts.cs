// Part of the stand-in for Outlook/Office/VSTO (not the real product): the ribbon objects that Office hands to an add-in's callbacks.

namespace OfficeStandIn
{
    using System;
    using Microsoft.Office.Core;

    /// <summary>A ribbon control as a callback sees it: its id and its context (a Selection, an Inspector or a contact card).</summary>
    public class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, object context)
        {
            this.Id = id;
            this.Context = context;
        }

        public string Id { get; private set; }

        public object Context { get; private set; }
    }

    /// <summary>The ribbon passed to the onLoad callback; Invalidate raises <see cref="Invalidated"/> so the host can redraw.</summary>
    public class RibbonUI : IRibbonUI
    {
        public event EventHandler Invalidated;

        public void Invalidate()
        {
            EventHandler handler = this.Invalidated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>A contact card (the context of the contact card's context menu): an SMTP address.</summary>
    public class ContactCard : IMsoContactCard
    {
        public ContactCard(string address)
        {
            this.Address = address;
        }

        public string Address { get; private set; }
    }
}
