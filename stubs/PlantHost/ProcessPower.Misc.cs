// Stand-ins for small Plant 3D host APIs that src uses: task dialogs (Autodesk.ProcessPower.PnP3dCommonUIMgd),
// tag format tools (Autodesk.ProcessPower.PnPCommonDbx), and the namespaces src imports without using.
// Plain stand-ins, not Plant 3D. The task dialogs are asked on the command line of the open document.
using System;
using System.Windows.Forms;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.PnP3dCommonUIMgd
{
  public enum PnPTaskDialogResult { None = 0, Ok, Cancel, Yes, No, Close }

  public static class TaskDialogs
  {
    static PnPTaskDialogResult Ask(string message, params PnPTaskDialogResult[] buttons)
    {
      var ed = Application.DocumentManager.MdiActiveDocument.Editor;
      var r = ed.GetKeywords("\n" + message, Array.ConvertAll(buttons, b => b.ToString()));
      return r.Status == AutoCAD.EditorInput.PromptStatus.OK ? (PnPTaskDialogResult)Enum.Parse(typeof(PnPTaskDialogResult), r.StringResult) : PnPTaskDialogResult.Cancel;
    }

    public static PnPTaskDialogResult ShowCannotDetermineAutorouteAlertDialog(Control owner) =>
      Ask("The route cannot be determined automatically. Continue routing by hand?", PnPTaskDialogResult.Yes, PnPTaskDialogResult.No);
    public static PnPTaskDialogResult ShowLineLockedAlertDialog(Control owner) =>
      Ask("The line is locked by another user. Continue without changing it?", PnPTaskDialogResult.Yes, PnPTaskDialogResult.No);
    public static PnPTaskDialogResult ShowDestinationLineLockedAlertDialog(Control owner) =>
      Ask("The destination line is locked by another user. Continue without connecting to it?", PnPTaskDialogResult.Yes, PnPTaskDialogResult.No);
    public static bool ShowPlantXrefLocationWarningDialog() =>
      Ask("The Plant xref is not at its project location. Attach it anyway?", PnPTaskDialogResult.Yes, PnPTaskDialogResult.No) == PnPTaskDialogResult.Yes;
    public static bool ShowPlantXrefMovedWarningDialog() =>
      Ask("The Plant xref has been moved. Keep the new location?", PnPTaskDialogResult.Yes, PnPTaskDialogResult.No) == PnPTaskDialogResult.Yes;
    public static void ShowImperialMetricConnectionHasBeenMadeDlg() =>
      Ask("An imperial part has been connected to a metric part.", PnPTaskDialogResult.Ok);
  }
}

namespace Autodesk.ProcessPower.PnPCommonDbx
{
  public enum FormatSource { Property = 0, Literal = 1 }

  public class FormatField
  {
    public FormatSource meSource;
    public string msClassOrCategory;
    public string msPropertyName;
    public string msValue;
    public string msDelimiter;
  }

  public class FormatToolsUtil
  {
    public FormatField[] TokenizeValueAgainstFormatString(string format, string value, ObjectId id, bool bForceEvaluate) =>
      throw new NotImplementedException();
    public void AssignProperty(string value, string propertyName, ObjectId id) => throw new NotImplementedException();
  }
}

namespace Autodesk.ProcessPower.ObjectManager { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.PnPProjectManager { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.P3dDataLinks { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.PnPDataLinks { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.Plant3DProjectSupport { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.Project { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.Project.Properties { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.Project.SupportDragAndDrop { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.PnP3dAnnotationManager { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.PnP3dObjectsMgd { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.DataLinksManagers { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.PnP3dObjectsWrapper { internal static class NamespaceHolder { } }
namespace Autodesk.ProcessPower.Validation.PnIDValidator { internal static class NamespaceHolder { } }
