// Part of the stand-in for Outlook/Office/VSTO (not the real product): Office core's base dispatch interface.

namespace Microsoft.Office.Core
{
    /// <summary>Base of IMsoContactCard; the add-in uses none of its members.</summary>
    public interface _IMsoDispObj
    {
    }
}
