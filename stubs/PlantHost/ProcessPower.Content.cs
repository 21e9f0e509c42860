// Stand-in for Autodesk.ProcessPower.PnP3dContentMgd: the content manager, its ACP script adapter
// and the content configuration. Plain stand-in, not Plant 3D.
// Script metadata is read from "Scripts.txt" in the content folder (ContentFolder, by default the
// "Content" folder beside the plug-in), one record a line ('#' starts a comment):
//   Script <TAB> name <TAB> ConnPortNum=n                   a parametric script
//   Param <TAB> name <TAB> Type=LENGTH <TAB> Default=v <TAB> ShortTip=t <TAB> LongTip=t   a parameter of the script above
//   PipeOD <TAB> in|mm <TAB> nominal=od ...                 matching pipe outer diameters per size unit
// Images are "<script>.png" (and "<part type>_sizing.png") in the content folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dContentMgd
{
  public class PnP3dACPParam
  {
    public string ParamName { get; set; }
    public string ParamType { get; set; }
    public string DefaultValue { get; set; }
    public string ShortTip { get; set; }
    public string LongTip { get; set; }
  }

  public class PnP3dACPScript
  {
    public string Name { get; set; }
    public int ConnPortNum { get; set; }
    public List<PnP3dACPParam> Params { get; } = new List<PnP3dACPParam>();
  }

  public class PnP3dContentAdapter
  {
    public enum imageType { ContentImageType }
    public string Domain { get; protected set; }
    public Dictionary<string, PnP3dACPScript> Scripts { get; } = new Dictionary<string, PnP3dACPScript>(StringComparer.OrdinalIgnoreCase);
    public PnP3dACPScript getMetaData(string scriptName) => scriptName != null && Scripts.TryGetValue(scriptName, out var s) ? s : null;
    /// <summary>The script of a catalogue part: the one named by its geometry.</summary>
    public PnP3dACPScript getMetaData(Part part) => getMetaData(part?.Geometry.Name);
  }

  public class PnP3dACPAdapter : PnP3dContentAdapter
  {
    internal static readonly Dictionary<string, Dictionary<double, double>> s_pipeOD = new Dictionary<string, Dictionary<double, double>>();

    public PnP3dACPAdapter() { Domain = "P3D"; }

    /// <summary>The outer diameter of the pipe of that nominal size, in unit (the size when no table row matches).</summary>
    public static double FindMatchingPipeOD(NominalDiameter nd, Units unit)
    {
      double od = nd.Value;
      PnP3dContentManager.getContentManager(); // the content's PipeOD rows
      if (nd.Units != null && s_pipeOD.TryGetValue(nd.Units, out var table) && table.TryGetValue(nd.Value, out double v)) od = v;
      return od * NominalDiameter.GetScale(nd.EUnits, unit);
    }

    /// <summary>Fills the names and types of the script's parameters.</summary>
    public static void GetScriptDefaultParameters(PnP3dACPScript script, Units unit, double od, StringCollection names, StringCollection types)
    {
      foreach (PnP3dACPParam p in script.Params) { names.Add(p.ParamName); types.Add(p.ParamType); }
    }

    public Bitmap getImage(string scriptName, imageType type) => Load(scriptName + ".png");
    public Bitmap getSizingImage(string partType) => Load(partType + "_sizing.png");
    static Bitmap Load(string file)
    {
      string path = Path.Combine(PnP3dContentManager.ContentFolder, file);
      return File.Exists(path) ? new Bitmap(path) : null;
    }
  }

  public class PnP3dContentManager
  {
    static PnP3dContentManager s_manager;
    readonly List<PnP3dContentAdapter> m_adapters = new List<PnP3dContentAdapter>();

    public static string ContentFolder { get; set; } = Path.Combine(Common.RegUtils.GetLocalMachineVerticalEnvPath(), "Content");

    public PnP3dContentManager()
    {
      PnP3dACPAdapter acp = new PnP3dACPAdapter();
      m_adapters.Add(acp);
      string file = Path.Combine(ContentFolder, "Scripts.txt");
      if (!File.Exists(file)) return;
      PnP3dACPScript last = null;
      foreach (string raw in File.ReadAllLines(file))
      {
        string line = raw.TrimEnd('\r');
        if (line.Length == 0 || line.StartsWith("#")) continue;
        string[] f = line.Split('\t');
        Dictionary<string, string> kv = f.Skip(2).ToDictionary(x => x.Substring(0, x.IndexOf('=')), x => x.Substring(x.IndexOf('=') + 1));
        string Get(string k) => kv.TryGetValue(k, out string v) ? v : null;
        if (f[0] == "Script")
          acp.Scripts[f[1]] = last = new PnP3dACPScript { Name = f[1], ConnPortNum = int.Parse(Get("ConnPortNum") ?? "0") };
        else if (f[0] == "Param")
          last.Params.Add(new PnP3dACPParam { ParamName = f[1], ParamType = Get("Type"), DefaultValue = Get("Default"), ShortTip = Get("ShortTip"), LongTip = Get("LongTip") });
        else if (f[0] == "PipeOD")
          PnP3dACPAdapter.s_pipeOD[f[1]] = kv.ToDictionary(x => double.Parse(x.Key, CultureInfo.InvariantCulture), x => double.Parse(x.Value, CultureInfo.InvariantCulture));
      }
    }

    /// <summary>The content manager of the session (read from the content folder on first use).</summary>
    public static PnP3dContentManager getContentManager() => s_manager ?? (s_manager = new PnP3dContentManager());
    public static void Reset() { s_manager = null; }

    public PnP3dContentAdapter findAdapterByContentDomain(string domain) =>
      m_adapters.FirstOrDefault(a => string.Equals(a.Domain, domain, StringComparison.OrdinalIgnoreCase));
  }

  public class PnP3dCPackCommon
  {
    public string CustomPartsSepcsFolderPath { get; set; }
  }

  /// <summary>The content configuration: the custom parts specs live in the content folder's "CustomParts" subfolder.</summary>
  public class PnP3dContentConfig
  {
    static PnP3dContentConfig s_config;
    public PnP3dCPackCommon CPackCommon { get; } = new PnP3dCPackCommon();
    public static PnP3dContentConfig GetInstance() => s_config ?? (s_config = new PnP3dContentConfig
    {
      CPackCommon = { CustomPartsSepcsFolderPath = Path.Combine(PnP3dContentManager.ContentFolder, "CustomParts") }
    });
  }
}
