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

  /// <summary>Tag format tools. A format string is fields "[Class.Property]" with literal text between
  /// them, e.g. "[Nozzle.Prefix]-[Nozzle.Number]"; a class's format is the project's
  /// "TagFormat &lt;TAB&gt; class &lt;TAB&gt; format" record (DataLinksManager.GetTagFormat).</summary>
  public class FormatToolsUtil
  {
    /// <summary>The fields of the format with their delimiters (text before the first field is a literal field);
    /// each field's value is its piece of value,
    /// or (value empty and bForceEvaluate) the object's current property value.</summary>
    public FormatField[] TokenizeValueAgainstFormatString(string format, string value, ObjectId id, bool bForceEvaluate)
    {
      var fields = new System.Collections.Generic.List<FormatField>();
      var parts = System.Text.RegularExpressions.Regex.Split(format ?? string.Empty, @"\[([^\]]+)\]");
      // parts: literal, field, literal, field, ..., literal
      string rest = value ?? string.Empty;
      if (rest.StartsWith(parts[0])) rest = rest.Substring(parts[0].Length);
      if (parts[0].Length > 0)
        fields.Add(new FormatField { meSource = FormatSource.Literal, msClassOrCategory = string.Empty, msPropertyName = string.Empty, msValue = parts[0], msDelimiter = string.Empty });
      for (int i = 1; i < parts.Length; i += 2)
      {
        string delimiter = parts[i + 1];
        int dot = parts[i].IndexOf('.');
        FormatField f = new FormatField
        {
          meSource = FormatSource.Property,
          msClassOrCategory = dot < 0 ? string.Empty : parts[i].Substring(0, dot),
          msPropertyName = parts[i].Substring(dot + 1),
          msDelimiter = delimiter
        };
        int end = delimiter.Length == 0 ? -1 : rest.IndexOf(delimiter, StringComparison.Ordinal);
        if (value != null && value.Length > 0)
        {
          f.msValue = end < 0 ? rest : rest.Substring(0, end);
          rest = end < 0 ? string.Empty : rest.Substring(end + delimiter.Length);
        }
        else
          f.msValue = bForceEvaluate && !id.IsNull ? id.GetObject()?[f.msPropertyName] ?? string.Empty : string.Empty;
        fields.Add(f);
      }
      return fields.ToArray();
    }

    /// <summary>Writes value into the property ("Class.Property") of the object's data row; a literal field (".") names none.</summary>
    public void AssignProperty(string value, string propertyName, ObjectId id)
    {
      if (propertyName == ".") return;
      DBObject o = id.GetObject() ?? throw new ArgumentException("no such object");
      o[propertyName.Substring(propertyName.IndexOf('.') + 1)] = value;
    }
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
