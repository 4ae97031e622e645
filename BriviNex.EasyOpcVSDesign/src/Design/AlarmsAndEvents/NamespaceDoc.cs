using System.Runtime.CompilerServices;

namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
{

/// <summary>
/// A class to hold all namespace-level attributes, methods and properties for the
/// <see cref="N:BriviNex.EasyOpc.Design.AlarmsAndEvents"/> namespace.
/// </summary>
/// <threadsafety static="false" instance="false" />
internal class NamespaceDoc
{
}

} // namespace BriviNex.EasyOpc.Design.AlarmsAndEvents
