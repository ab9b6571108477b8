// Plain stand-in for Microsoft.DwayneNeed.Interop.AirspaceDecorator (the Microsoft.DwayneNeed library is not
// served here); not the library itself. A plain Decorator: it shows its child and does no airspace redirection.
using System.Windows.Controls;

namespace Microsoft.DwayneNeed.Interop
{
    public class AirspaceDecorator : Decorator
    {
    }
}
