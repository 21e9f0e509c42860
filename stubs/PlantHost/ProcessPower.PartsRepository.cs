// Stand-in for Autodesk.ProcessPower.PartsRepository: units, nominal diameters and spec/catalogue
// files. Plain stand-in, not Plant 3D. A spec (.pspc) is a plain text file here, one record a line:
//   Part <TAB> key=value ...            a part; keys are its properties (PartType or PnPClassName,
//                                       SizeRecordId, PartSizeLongDesc, LinearUnit in|mm, GeometryName,
//                                       GeometryDefinition "A=1,B=2", ContentDomain, ...)
//   Port <TAB> key=value ...            a port of the part above (Name, EndCondition, MatchingPipeOd, ...)
//   Row <TAB> table <TAB> key=value ... a row of another table of the spec (e.g. MigratePartSizeRecordIds)
// Lines starting with '#' are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using UnitsEnum = Autodesk.ProcessPower.PartsRepository.Units;

namespace Autodesk.ProcessPower.PartsRepository
{
  public enum Units { Unknown = 0, Inch = 1, Millimeter = 2 }

  public class NominalDiameter
  {
    public const string Imperial = "in";
    public const string Metric = "mm";

    public NominalDiameter() { }
    public NominalDiameter(string units, double value) { Units = units; Value = value; }
    public string Units { get; set; }
    public double Value { get; set; }
    public UnitsEnum EUnits
    {
      get => Units == Imperial ? UnitsEnum.Inch : Units == Metric ? UnitsEnum.Millimeter : UnitsEnum.Unknown;
      set => Units = value == UnitsEnum.Inch ? Imperial : value == UnitsEnum.Millimeter ? Metric : null;
    }

    /// <summary>The factor that converts a length in unit from into unit to (1 when either is unknown).</summary>
    public static double GetScale(UnitsEnum from, UnitsEnum to)
    {
      if (from == to || from == UnitsEnum.Unknown || to == UnitsEnum.Unknown) return 1.0;
      return from == UnitsEnum.Inch ? 25.4 : 1.0 / 25.4;
    }
    public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + Units;
  }

  public class Port
  {
    internal readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    public string Name => this["Name"]?.ToString();
    public string EndCondition => m_values.TryGetValue("EndCondition", out string v) ? v : string.Empty;
    public object this[string name] => m_values.TryGetValue(name, out string v) ? (object)v : DBNull.Value;
  }

  public class PortCollection : List<Port> { }

  public class PartGeometry
  {
    public string Name { get; internal set; }
    public string Definition { get; internal set; }
    public string Domain { get; internal set; }
  }

  public class Part
  {
    internal readonly Dictionary<string, string> m_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    public object this[string name] => m_values.TryGetValue(name, out string v) ? (object)v : DBNull.Value;
    public string PartType => m_values.TryGetValue("PartType", out string v) ? v : m_values.TryGetValue("PnPClassName", out v) ? v : null;
    public PortCollection Ports { get; } = new PortCollection();
    public Units LinearUnit => new NominalDiameter(this["LinearUnit"].ToString(), 0).EUnits;
    public PartGeometry Geometry => new PartGeometry
    {
      Name = m_values.TryGetValue("GeometryName", out string n) ? n : this["ContentGeometryTemplate"].ToString(),
      Definition = m_values.TryGetValue("GeometryDefinition", out string d) ? d : null,
      Domain = this["ContentDomain"].ToString()
    };
    internal bool Matches(string filter)
    {
      if (string.IsNullOrEmpty(filter)) return true;
      bool not = filter.Contains("<>");
      string[] f = filter.Split(new[] { "<>", "=" }, StringSplitOptions.None);
      string v = this[f[0].Trim()].ToString(), want = f[1].Trim().Trim('\'');
      return string.Equals(v, want, StringComparison.OrdinalIgnoreCase) != not;
    }
  }

  public class PartQueryResults : IDisposable
  {
    readonly Queue<Part> m_parts;
    internal PartQueryResults(IEnumerable<Part> parts) { m_parts = new Queue<Part>(parts); }
    public Part NextPart() => m_parts.Count == 0 ? null : m_parts.Dequeue();
    public void Dispose() { m_parts.Clear(); }
  }

  public class PartsRepository
  {
    readonly List<Part> m_parts = new List<Part>();

    public string FileName { get; private set; }
    public PnPDatabase Database { get; } = new PnPDatabase();
    public object StringTable { get; set; }
    public IList<Part> Parts => m_parts;

    public static PartsRepository Open(string fileName)
    {
      PartsRepository rep = new PartsRepository { FileName = fileName };
      Part last = null;
      foreach (string raw in File.ReadAllLines(fileName.Replace('\\', Path.DirectorySeparatorChar)))
      {
        string line = raw.TrimEnd('\r');
        if (line.Length == 0 || line.StartsWith("#")) continue;
        string[] f = line.Split('\t');
        int first = f[0] == "Row" ? 2 : 1;
        Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        for (int i = first; i < f.Length; i++)
        {
          int eq = f[i].IndexOf('=');
          values[f[i].Substring(0, eq)] = f[i].Substring(eq + 1);
        }
        if (f[0] == "Part") { last = new Part(); foreach (var kv in values) last.m_values[kv.Key] = kv.Value; rep.m_parts.Add(last); }
        else if (f[0] == "Port") { Port p = new Port(); foreach (var kv in values) p.m_values[kv.Key] = kv.Value; last.Ports.Add(p); }
        else if (f[0] == "Row") { PnPTable t = rep.Database.Tables.Add(f[1]); t.Rows.Add(new PnPRow(t.Rows.Count + 1, values)); }
      }
      return rep;
    }

    public Part FindPart(string partSizeRecordId) =>
      m_parts.FirstOrDefault(p => string.Equals(p["SizeRecordId"].ToString(), partSizeRecordId, StringComparison.OrdinalIgnoreCase));
    public Part FindPart(Guid partSizeRecordId) => FindPart(partSizeRecordId.ToString());

    /// <summary>Parts of the class ("EngineeringItems" = all) that pass a filter "Prop = 'v'" or "Prop &lt;&gt; 'v'".</summary>
    public PartQueryResults SelectParts(string className, string filter) =>
      new PartQueryResults(m_parts.Where(p => (className == "EngineeringItems" || string.Equals(p.PartType, className, StringComparison.OrdinalIgnoreCase)) && p.Matches(filter)));

    /// <summary>The display name of a part type from the string table, else the part type.</summary>
    public string GetPartTypeDisplayName(string partType)
    {
      string name = null;
      (StringTable as ProjectManager.AppStringTableReader)?.FindLocalizedString(ProjectManager.AppStringTableReader.StringTableType.PartType, null, partType, ref name);
      return string.IsNullOrEmpty(name) ? partType : name;
    }
  }
}

namespace Autodesk.ProcessPower.PartsRepository.MappingTemplate
{
  internal static class NamespaceHolder { }
}
