// Stand-in for Autodesk.ProcessPower.DataObjects and .DataLinks: tables of rows and the data links
// manager that ties drawing objects to their property rows. Plain stand-in, not Plant 3D.
// A drawing object is a linked Plant object when its data holds "PnPClassName"; its row id is its
// handle and the row's values are the object's data, so the drawing file keeps them.
// A part's "Spec" value names the spec it came from; its "LineGroupId" value is its line group's row id.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.ProcessPower.DataObjects
{
  public class PnPRow
  {
    readonly IDictionary<string, string> m_values;
    public PnPRow(int rowId, IDictionary<string, string> values) { RowId = rowId; m_values = values; }
    public int RowId { get; }
    public IEnumerable<string> Names => m_values.Keys;
    public object this[string name]
    {
      get { string v; return m_values.TryGetValue(name, out v) ? v : null; }
      set { m_values[name] = value?.ToString(); }
    }
  }

  public class PnPTable
  {
    public PnPTable(string name) { Name = name; }
    public string Name { get; }
    public List<PnPRow> Rows { get; } = new List<PnPRow>();
    public PnPSelectFilter PrepareFilter(string filter) => new PnPSelectFilter(this, filter);
  }

  public class PnPTableCollection
  {
    readonly Dictionary<string, PnPTable> m_tables = new Dictionary<string, PnPTable>(StringComparer.OrdinalIgnoreCase);
    public bool Contains(string name) => m_tables.ContainsKey(name);
    public PnPTable this[string name] => m_tables.TryGetValue(name, out PnPTable t) ? t : null;
    public IEnumerable<PnPTable> All => m_tables.Values;
    public PnPTable Add(string name) => m_tables.TryGetValue(name, out PnPTable t) ? t : (m_tables[name] = new PnPTable(name));
  }

  public class PnPFilterParameter
  {
    public Type ParamType { get; set; }
    public object Value { get; set; }
  }

  public class PnPFilterParameterCollection
  {
    readonly Dictionary<string, PnPFilterParameter> m_params = new Dictionary<string, PnPFilterParameter>(StringComparer.OrdinalIgnoreCase);
    public PnPFilterParameter this[string name] => m_params.TryGetValue(name, out PnPFilterParameter p) ? p : (m_params[name] = new PnPFilterParameter());
  }

  /// <summary>A filter "Column=:Param": the rows whose column equals the parameter's value (ignoring case).</summary>
  public class PnPSelectFilter
  {
    readonly PnPTable m_table;
    readonly string m_column, m_param;
    internal PnPSelectFilter(PnPTable table, string filter)
    {
      m_table = table;
      string[] f = filter.Split('=');
      m_column = f[0].Trim();
      m_param = f[1].Trim().TrimStart(':');
    }
    public PnPFilterParameterCollection Parameters { get; } = new PnPFilterParameterCollection();
    public PnPRow[] Execute(object rows, bool b)
    {
      string want = Parameters[m_param].Value?.ToString();
      return m_table.Rows.Where(r => string.Equals(r[m_column]?.ToString(), want, StringComparison.OrdinalIgnoreCase)).ToArray();
    }
  }

  public class PnPDatabase
  {
    readonly Func<int, PnPRow> m_rowOf;
    public PnPDatabase() { }
    public PnPDatabase(Func<int, PnPRow> rowOf) { m_rowOf = rowOf; }
    public PnPTableCollection Tables { get; } = new PnPTableCollection();

    public PnPRow GetRow(int rowId)
    {
      if (m_rowOf != null) return m_rowOf(rowId);
      return Tables.All.SelectMany(t => t.Rows).FirstOrDefault(r => r.RowId == rowId);
    }

    /// <summary>The managed peer of a native data links manager: a new GCHandle to its PnPDatabase.
    /// The native manager (stubs/Native) holds a GCHandle of the DataLinksManager in its first field.</summary>
    public static unsafe void* GetAcPpDataLinksManagerManaged(void* pDLM)
    {
      DataLinks.DataLinksManager dlm = (DataLinks.DataLinksManager)System.Runtime.InteropServices.GCHandle.FromIntPtr(*(IntPtr*)pDLM).Target;
      return System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(dlm.PnPDatabase)).ToPointer();
    }
  }

}

namespace Autodesk.ProcessPower.DataLinks
{
  using Autodesk.ProcessPower.DataObjects;

  public struct PpObjectId
  {
    public PpObjectId(ObjectId id) { ObjectId = id; }
    public ObjectId ObjectId { get; }
    public static PpObjectId Null => new PpObjectId(Autodesk.AutoCAD.DatabaseServices.ObjectId.Null);
    public bool IsNull => ObjectId.IsNull;
  }

  public class DataLinksManager
  {
    readonly string m_projectFolder;
    /// <summary>Class name -> (property name, default value) in definition order.</summary>
    readonly Dictionary<string, List<KeyValuePair<string, string>>> m_classes = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

    public DataLinksManager(string projectFolder)
    {
      m_projectFolder = projectFolder;
      PnPDatabase = new PnPDatabase(RowOf);
    }

    public PnPDatabase PnPDatabase { get; }

    /// <summary>Defines a class's properties and their defaults.</summary>
    public void DefineClass(string className, IEnumerable<KeyValuePair<string, string>> properties) =>
      m_classes[className] = properties.ToList();

    public IList<KeyValuePair<string, string>> ClassProperties(string className) =>
      m_classes.TryGetValue(className, out var l) ? l : new List<KeyValuePair<string, string>>();

    public void GetDefaultValuesForAllProperties(string className, ref StringCollection names, ref StringCollection values)
    {
      names = new StringCollection();
      values = new StringCollection();
      foreach (KeyValuePair<string, string> p in ClassProperties(className)) { names.Add(p.Key); values.Add(p.Value); }
    }

    /// <summary>The drawing's id in the project (its files lie in the project folder), or -1.</summary>
    public int GetDrawingId(Database db)
    {
      if (db?.Filename == null || m_projectFolder == null) return -1;
      string full = Path.GetFullPath(db.Filename), root = Path.GetFullPath(m_projectFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      return full.StartsWith(root, StringComparison.Ordinal) ? Math.Abs(full.GetHashCode() % 100000) + 1 : -1;
    }

    static PnPRow RowOf(int rowId)
    {
      DBObject o = new ObjectId(new IntPtr(rowId)).GetObject();
      return o != null && o["PnPClassName"] != null ? new PnPRow(rowId, o.Data) : null;
    }

    /// <summary>The row id of a linked Plant object, or -1.</summary>
    public int FindRowId(ObjectId id) => RowOf((int)id.Handle) != null ? (int)id.Handle : -1;
    public PnPRow GetRow(int rowId) => RowOf(rowId);

    /// <summary>Links a drawing object as a row of the class, with the class's default values.</summary>
    public int AddRow(string className, ObjectId id)
    {
      DBObject o = id.GetObject();
      foreach (KeyValuePair<string, string> p in ClassProperties(className))
        if (o[p.Key] == null) o[p.Key] = p.Value;
      o["PnPClassName"] = className;
      return (int)id.Handle;
    }

    /// <summary>The tag format string of a class (the project's "TagFormat" record), or null.</summary>
    public string GetTagFormat(string className) =>
      Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject?.Records
        .FirstOrDefault(r => r[0] == "TagFormat" && string.Equals(r[1], className, StringComparison.OrdinalIgnoreCase))?[2];

    public string GetProperty(ObjectId id, string name) => RowOf((int)id.Handle)?[name]?.ToString();
    public void SetProperty(ObjectId id, string name, string value)
    {
      PnPRow row = RowOf((int)id.Handle) ?? throw new ArgumentException("not a linked object");
      row[name] = value;
    }
  }
}
