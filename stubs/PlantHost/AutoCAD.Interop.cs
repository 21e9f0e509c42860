// Stand-in for AutoCAD's COM interop (Autodesk.AutoCAD.Interop, .Interop.Common) and the plotting
// namespace that src imports. Plain stand-in, not AutoCAD.
namespace Autodesk.AutoCAD.Interop
{
  public interface AcadApplication
  {
    /// <summary>The folder of the host application.</summary>
    string Path { get; }
  }
}

namespace Autodesk.AutoCAD.Interop.Common
{
  internal static class NamespaceHolder { }
}

namespace Autodesk.AutoCAD.PlottingServices
{
  internal static class NamespaceHolder { }
}
