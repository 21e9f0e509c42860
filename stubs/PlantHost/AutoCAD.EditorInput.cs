// Stand-in for Autodesk.AutoCAD.EditorInput: the command line. Plain stand-in, not AutoCAD.
// Prompts are written to Out; each answer is the next line of In:
//   end of input or "^C" = Cancel, an empty line = None (take the default),
//   an entity = its handle, a point = "x,y,z", a selection = handles separated by spaces or commas.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
  public enum PromptStatus { None = 5000, Modeless = 5027, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }

  public class PromptResult
  {
    internal PromptResult(PromptStatus status, string text) { Status = status; StringResult = text; }
    public PromptStatus Status { get; }
    public string StringResult { get; }
  }

  public class PromptEntityResult : PromptResult
  {
    internal PromptEntityResult(PromptStatus status, string text, ObjectId id) : base(status, text) { ObjectId = id; }
    public ObjectId ObjectId { get; }
  }

  public class PromptPointResult : PromptResult
  {
    internal PromptPointResult(PromptStatus status, string text, Point3d value) : base(status, text) { Value = value; }
    public Point3d Value { get; }
  }

  public class PromptDoubleResult : PromptResult
  {
    internal PromptDoubleResult(PromptStatus status, string text, double value) : base(status, text) { Value = value; }
    public double Value { get; }
  }

  public class SelectionSet
  {
    readonly ObjectId[] m_ids;
    internal SelectionSet(ObjectId[] ids) { m_ids = ids; }
    public int Count => m_ids.Length;
    public ObjectId[] GetObjectIds() => (ObjectId[])m_ids.Clone();
  }

  public class PromptSelectionResult : PromptResult
  {
    internal PromptSelectionResult(PromptStatus status, string text, SelectionSet value) : base(status, text) { Value = value; }
    public SelectionSet Value { get; }
  }

  public class Editor
  {
    ObjectId[] m_pickFirst = new ObjectId[0];

    /// <summary>
    /// In this stub, answers are read from In and prompts are written to Out; AutoCAD's Editor has
    /// no In or Out and takes its answers from the user at the command line.
    /// </summary>
    public TextReader In { get; set; } = Console.In;
    public TextWriter Out { get; set; } = Console.Out;
    /// <summary>Whether typed input is waiting to be read.</summary>
    public bool IsInputPending => In.Peek() >= 0;

    public void WriteMessage(string message, params object[] parameter)
    {
      Out.Write(parameter.Length == 0 ? message : string.Format(CultureInfo.InvariantCulture, message, parameter));
      Out.Flush();
    }

    /// <summary>Writes the prompt and reads the answer; null means Cancel, "" means None.</summary>
    string Ask(string message)
    {
      Out.Write(message.TrimStart('\n') + " ");
      string line = In.ReadLine();
      Out.WriteLine(line ?? "*Cancel*");
      if (line == null || line.Trim() == "^C") return null;
      return line.Trim();
    }

    static PromptStatus StatusOf(string answer) => answer == null ? PromptStatus.Cancel : answer.Length == 0 ? PromptStatus.None : PromptStatus.OK;

    public PromptResult GetString(string message)
    {
      string a = Ask(message);
      return new PromptResult(StatusOf(a), a);
    }

    /// <summary>Asks for one of the keywords (any unique prefix, ignoring case).</summary>
    public PromptResult GetKeywords(string message, params string[] keywords)
    {
      while (true)
      {
        string a = Ask(message + " [" + string.Join("/", keywords) + "]");
        if (string.IsNullOrEmpty(a)) return new PromptResult(StatusOf(a), a);
        string[] hit = keywords.Where(k => k.StartsWith(a, StringComparison.OrdinalIgnoreCase)).ToArray();
        if (hit.Length == 1) return new PromptResult(PromptStatus.OK, hit[0]);
        WriteMessage("\nInvalid option keyword.\n");
      }
    }

    public PromptEntityResult GetEntity(string message)
    {
      while (true)
      {
        string a = Ask(message);
        if (string.IsNullOrEmpty(a)) return new PromptEntityResult(StatusOf(a), a, ObjectId.Null);
        long h;
        if (long.TryParse(a, out h) && new ObjectId(new IntPtr(h)).GetObject() is Entity)
          return new PromptEntityResult(PromptStatus.OK, a, new ObjectId(new IntPtr(h)));
        WriteMessage("\nNo object found.\n");
      }
    }

    public PromptSelectionResult GetSelection(string message)
    {
      string a = Ask(message);
      if (string.IsNullOrEmpty(a)) return new PromptSelectionResult(StatusOf(a), a, null);
      List<ObjectId> ids = new List<ObjectId>();
      foreach (string s in a.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
      {
        long h;
        ObjectId id = long.TryParse(s, out h) ? new ObjectId(new IntPtr(h)) : ObjectId.Null;
        if (id.GetObject() is Entity && !ids.Contains(id)) ids.Add(id);
      }
      WriteMessage("{0} found\n", ids.Count);
      return ids.Count == 0 ? new PromptSelectionResult(PromptStatus.Error, a, null)
                            : new PromptSelectionResult(PromptStatus.OK, a, new SelectionSet(ids.ToArray()));
    }

    /// <summary>The pick-first selection (objects selected before the command started).</summary>
    public PromptSelectionResult SelectImplied() =>
      m_pickFirst.Length == 0 ? new PromptSelectionResult(PromptStatus.Error, null, null)
                              : new PromptSelectionResult(PromptStatus.OK, null, new SelectionSet(m_pickFirst));

    public void SetImpliedSelection(ObjectId[] ids) { m_pickFirst = ids ?? new ObjectId[0]; }

    public PromptPointResult GetPoint(string message)
    {
      while (true)
      {
        string a = Ask(message);
        if (string.IsNullOrEmpty(a)) return new PromptPointResult(StatusOf(a), a, Point3d.Origin);
        Point3d p;
        if (TryParsePoint(a, out p)) return new PromptPointResult(PromptStatus.OK, a, p);
        WriteMessage("\nInvalid point.\n");
      }
    }

    /// <summary>A distance: a number, or a point whose distance from basePoint is taken.</summary>
    public PromptDoubleResult GetDistance(string message, Point3d? basePoint = null)
    {
      while (true)
      {
        string a = Ask(message);
        if (string.IsNullOrEmpty(a)) return new PromptDoubleResult(StatusOf(a), a, 0);
        double d;
        Point3d p;
        if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
          return new PromptDoubleResult(PromptStatus.OK, a, d);
        if (basePoint.HasValue && TryParsePoint(a, out p))
          return new PromptDoubleResult(PromptStatus.OK, a, basePoint.Value.DistanceTo(p));
        WriteMessage("\nRequires numeric distance or point.\n");
      }
    }

    public static bool TryParsePoint(string text, out Point3d p)
    {
      p = Point3d.Origin;
      string[] f = (text ?? "").Split(',');
      double[] v = new double[3];
      if (f.Length != 3) return false;
      for (int i = 0; i < 3; i++)
        if (!double.TryParse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
      p = new Point3d(v[0], v[1], v[2]);
      return true;
    }
  }
}
