// Part of the stand-in for Outlook/Office/VSTO (not the real product): keeps src/office's interop types visible.
//
// The interop types in src/office mark their interfaces [TypeIdentifier] (the marker of an embedded
// "No-PIA" type). The C# compiler hides such types from every assembly that references this one, and
// looks for a primary interop assembly instead. These internal attributes are found before
// System.Runtime.InteropServices.TypeIdentifierAttribute by the name lookup in those files (types of the
// enclosing namespace come before its using directives), so the interfaces stay ordinary ComImport
// interfaces that Torratia can see and that the stand-in's classes implement. src/office is not changed.

namespace Microsoft.Office.Interop.Outlook
{
    using System;

    /// <summary>
    /// Unlike the framework attribute, this takes no scope and identifier strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
    }
}

namespace Microsoft.Office.Core
{
    using System;

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
    }
}
