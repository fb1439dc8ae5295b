/*
 * A handle to a loaded ribbon; calling Invalidate makes Office ask every control's callbacks for
 * fresh values.
 */
namespace Microsoft.Office.Core
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("000C03A7-0000-0000-C000-000000000046"), TypeIdentifier, ComImport]
    public interface IRibbonUI
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void Invalidate();
    }
}
