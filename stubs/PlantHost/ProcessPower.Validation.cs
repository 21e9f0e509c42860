// Stand-in for Plant 3D's drawing validation (Autodesk.ProcessPower.Validation, .PnIDDwgValidation):
// the validation manager with its rules, settings and rule groups, and the rule/error base classes.
// Plain stand-in, not Plant 3D; everything is kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Autodesk.ProcessPower.PnIDDwgValidation;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.Validation
{
  /// <summary>
  /// Keeps validation rules, enabled rule GUIDs and rule groups in memory on one static manager
  /// that Reset replaces with an empty one; a drawing rule's enabled flag is stored as the text of
  /// a bool under "Rule." plus its GUID in the settings of the current project's Piping part.
  /// </summary>
  public interface IAcPpDrawingValidationRule
  {
    string Guid { get; }
  }

  public class AcPpValidationRuleCollection : List<IAcPpDrawingValidationRule>
  {
    public bool ContainsGuid(string guid) => this.Any(r => r.Guid == guid);
  }

  public class AcPpValidationRuleGroup
  {
    public string Guid { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public StringCollection RuleGuids { get; } = new StringCollection();
  }

  public class AcPpValidationRuleGroupCollection : List<AcPpValidationRuleGroup>
  {
    public bool ContainsGuid(string guid) => this.Any(g => g.Guid == guid);
  }

  public class AcPpValidationSettings
  {
    public StringCollection EnabledRuleGuids { get; } = new StringCollection();
    public AcPpValidationRuleGroupCollection RuleGroups { get; } = new AcPpValidationRuleGroupCollection();
  }

  public class AcPpValidationManager
  {
    public static AcPpValidationManager Instance { get; private set; } = new AcPpValidationManager();
    /// <summary>Starts a new session's manager (the host does this when it starts).</summary>
    public static void Reset() { Instance = new AcPpValidationManager(); }
    public AcPpValidationRuleCollection Rules { get; } = new AcPpValidationRuleCollection();
    public AcPpValidationSettings Settings { get; } = new AcPpValidationSettings();
  }
}

namespace Autodesk.ProcessPower.PnIDDwgValidation
{
  using Autodesk.ProcessPower.Validation;

  public class ValidationDetail
  {
    public string Field { get; set; }
    public string Value { get; set; }
    public string HelperString { get; set; }
  }

  public abstract class DrawingError
  {
    protected DrawingError(string description, string guid, string ruleGuid, string dwgGuid)
    {
      Description = description; Guid = guid; RuleGuid = ruleGuid; DwgGuid = dwgGuid;
    }
    public string Description { get; }
    public string Guid { get; }
    public string RuleGuid { get; }
    public string DwgGuid { get; }
    public abstract LinkedList<ValidationDetail> Details { get; }
  }

  public abstract class DrawingRule : IAcPpDrawingValidationRule
  {
    protected DrawingRule(string description, string guid, string name) { Description = description; Guid = guid; Name = name; }
    public string Description { get; }
    public string Guid { get; }
    public string Name { get; }
    public abstract bool GetEnabledFromCurrentProject();
    public abstract void SetEnabledToCurrentProject(bool value);

    /// <summary>The rule's enabled flag kept in the current project's Piping part (false without a project).</summary>
    protected static bool GetEnabledFromPipingPart(string ruleGuid)
    {
      var part = PlantApplication.ProjectPart("Piping");
      return part != null && part.Settings.TryGetValue("Rule." + ruleGuid, out string v) && bool.Parse(v);
    }

    protected static void SetEnabledToPipingPart(string ruleGuid, bool value)
    {
      var part = PlantApplication.ProjectPart("Piping") ?? throw new InvalidOperationException("No project is open.");
      part.Settings["Rule." + ruleGuid] = value.ToString();
    }
  }
}
