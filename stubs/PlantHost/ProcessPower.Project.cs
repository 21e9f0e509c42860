// Stand-in for Plant 3D's project API (Autodesk.ProcessPower.ProjectManager, .PlantInstance,
// .P3dProjectParts, .Common, .AcPp3dObjectsUtils, .AcPp3dCommonUi). Plain stand-in, not Plant 3D.
// A project is a folder. Its file "Project.txt" holds one record a line ('#' starts a comment):
//   Setting <TAB> key=value                  e.g. Units=Metric (default Imperial), CurrentSpec=CS300 (the
//                                            current spec, unless set on the Piping part in code)
//   Class <TAB> name <TAB> prop=default ...  a data links class and its properties' defaults
//   <other kind> <TAB> field <TAB> ...       kept as is for whoever reads it (Project.Records)
// Spec sheets are the folder's "Spec Sheets" subfolder; display names are read from "DisplayNames.xml".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.P3dProjectParts;

namespace Autodesk.ProcessPower.ProjectManager
{
  public class Project
  {
    public DataLinksManager DataLinksManager { get; protected set; }
    public string ProjectDirectory { get; protected set; }
    /// <summary>Settings of this project part, kept in memory.</summary>
    public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
  }

  public class ProjectSubProject : Project
  {
    public PlantProject OwnerPlantProject { get; protected set; }
  }

  public class ProjectPartCollection
  {
    readonly Dictionary<string, ProjectSubProject> m_parts = new Dictionary<string, ProjectSubProject>(StringComparer.OrdinalIgnoreCase);
    public ProjectSubProject this[string name] => m_parts.TryGetValue(name, out ProjectSubProject p) ? p : null;
    internal void Add(string name, ProjectSubProject part) => m_parts[name] = part;
  }

  public class PlantProject
  {
    public PlantProject(string folder)
    {
      ProjectDirectory = folder;
      string file = Path.Combine(folder, "Project.txt");
      if (File.Exists(file))
        foreach (string raw in File.ReadAllLines(file))
        {
          string line = raw.TrimEnd('\r');
          if (line.Length == 0 || line.StartsWith("#")) continue;
          Records.Add(line.Split('\t'));
        }
      foreach (string[] r in Records.Where(r => r[0] == "Setting"))
        foreach (string kv in r.Skip(1)) Settings[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
      ProjectParts.Add("Piping", new PipingProject(this));
    }

    public string ProjectDirectory { get; }
    public List<string[]> Records { get; } = new List<string[]>();
    public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    public ProjectPartCollection ProjectParts { get; } = new ProjectPartCollection();

    public AppStringTableReader GetStringTableReader() =>
      new AppStringTableReader { TranslationFile = Path.Combine(ProjectDirectory, "DisplayNames.xml") };
  }

  /// <summary>Display names from XML files of the form
  /// &lt;Strings&gt;&lt;String Type="PartProperty" Table="Elbow" Name="Material"&gt;text&lt;/String&gt;&lt;/Strings&gt;
  /// (Table may be left out); the customization file wins over the translation file.</summary>
  public class AppStringTableReader
  {
    public enum StringTableType { PartProperty, PartType }
    public string TranslationFile { get; set; }
    public string CustomizationFile { get; set; }

    public bool FindLocalizedString(StringTableType type, string tableName, string name, ref string localized)
    {
      foreach (string file in new[] { CustomizationFile, TranslationFile })
      {
        if (string.IsNullOrEmpty(file) || !File.Exists(file)) continue;
        XmlDocument doc = new XmlDocument { XmlResolver = null };
        doc.Load(file);
        foreach (XmlElement e in doc.SelectNodes("//String"))
          if (e.GetAttribute("Type") == type.ToString() && e.GetAttribute("Name") == name &&
              (!e.HasAttribute("Table") || e.GetAttribute("Table") == tableName))
          {
            localized = e.InnerText;
            return true;
          }
      }
      return false;
    }
  }
}

namespace Autodesk.ProcessPower.P3dProjectParts
{
  using Autodesk.ProcessPower.ProjectManager;

  public enum ProjectUnitsType { Imperial = 0, Metric = 1 }

  public class PipingProject : ProjectSubProject
  {
    public PipingProject(PlantProject owner)
    {
      OwnerPlantProject = owner;
      ProjectDirectory = owner.ProjectDirectory;
      DataLinksManager = new DataLinksManager(owner.ProjectDirectory);
      foreach (string[] r in owner.Records.Where(r => r[0] == "Class"))
        DataLinksManager.DefineClass(r[1], r.Skip(2).Select(kv => new KeyValuePair<string, string>(kv.Substring(0, kv.IndexOf('=')), kv.Substring(kv.IndexOf('=') + 1))));
    }
    public string SpecSheetsDirectory => Path.Combine(ProjectDirectory, "Spec Sheets");
    public ProjectUnitsType ProjectUnitsType =>
      OwnerPlantProject.Settings.TryGetValue("Units", out string u) && u.Equals("Metric", StringComparison.OrdinalIgnoreCase) ? ProjectUnitsType.Metric : ProjectUnitsType.Imperial;
  }
}

namespace Autodesk.ProcessPower.PlantInstance
{
  using Autodesk.ProcessPower.ProjectManager;

  public static class PlantApplication
  {
    public static PlantProject CurrentProject { get; private set; }
    public static PlantProject OpenProject(string folder) => CurrentProject = new PlantProject(folder);
    public static void CloseProject() { CurrentProject = null; }
    public static ProjectSubProject ProjectPart(string name) => CurrentProject?.ProjectParts[name];
  }
}

namespace Autodesk.ProcessPower.Common
{
  public static class RegUtils
  {
    /// <summary>Where the host loaded the plug-in from (the host sets it; else the application folder).</summary>
    public static string PlugInFolder { get; set; }
    public static string GetLocalMachineVerticalEnvPath() => PlugInFolder ?? AppDomain.CurrentDomain.BaseDirectory;
  }
}

namespace Autodesk.ProcessPower.AcPp3dObjectsUtils
{
  public static class ProjectUnits
  {
    /// <summary>The current project's linear unit as an int of PartsRepository.Units.</summary>
    public static int CurrentLinearUnit => (int)AcPp3dCommonUi.AcPp3dUtils.AcPp3dGetCurrentLinearUnit();
  }
}

namespace Autodesk.ProcessPower.AcPp3dCommonUi
{
  using Autodesk.ProcessPower.PartsRepository;
  using Autodesk.ProcessPower.PlantInstance;

  public static class AcPp3dUtils
  {
    /// <summary>The current project's linear unit (inch for imperial, millimetre for metric; unknown without a project).</summary>
    public static Units AcPp3dGetCurrentLinearUnit()
    {
      PipingProject p = PlantApplication.ProjectPart("Piping") as PipingProject;
      return p == null ? Units.Unknown : p.ProjectUnitsType == ProjectUnitsType.Metric ? Units.Millimeter : Units.Inch;
    }
  }
}
