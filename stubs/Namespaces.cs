// Namespaces of the suite's libraries (not in this repository) that the plug-in names in using directives but takes
// no type from. An assembly holds a namespace only through a type, so each gets an empty marker.

namespace CalroVex.CommonComponents.Notification
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.CommonComponents.ResultsHandler.Zone
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.InstrumentConstants.ProcedureTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.InstrumentMercurySdt.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.InstrumentTriosMercury
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.Mercury.GeneralUI.UserViews
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.ThermalCommon.Transformations
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.TriosMercurySdt
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.WpfUtils
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.Thermal
{
    internal static class NamespaceMarker
    {
    }
}

namespace CalroVex.General
{
    internal static class NamespaceMarker
    {
    }
}
