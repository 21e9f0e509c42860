// Stand-in for Plant 3D's part objects with ports and for the Autodesk connection point (ACP), the
// AutoCAD object that marks a port so that objects of other programs can connect to it.
// Plain stand-ins, not Plant 3D. Their lines in the drawing file (see AutoCAD.DatabaseServices.cs):
//   <handle> TAB PlantPortPart TAB PnPClassName=<class> TAB <port>.Position=x,y,z TAB <port>.Direction=x,y,z TAB <port>.<property>=<value> ...
//     a linked Plant part: each "<port>.Position" key makes a port; "<port>.Connected=<handle of the other part>"
//     marks it connected (else it is open); its other "<port>.<property>" keys are the port's properties
//     (NominalDiameter, NominalUnit, EndType, PressureClass, ...).
//   <handle> TAB AdskConnectionPoint TAB Position=x,y,z TAB Direction=x,y,z TAB <property>=<value> ...
//     an ACP: every key but Position, Direction and Layer is one of its properties.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.ProcessPower.PnP3dObjects
{
  /// <summary>A port of a part: its name, position, direction, whether it is connected, and its properties.</summary>
  public class PartPort : Port
  {
    public PartPort(string name, Point3d position, Vector3d direction) : base(position, direction) { Name = name; }
    public string Name { get; }
    public bool IsConnected { get; internal set; }
    public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();
  }

  /// <summary>A Plant 3D part of the drawing with its ports.</summary>
  public class PlantPortPart : Entity
  {
    static readonly string[] s_portKeys = { "Position", "Direction", "Connected" };

    /// <summary>The symbol (block table record) the part is drawn with.</summary>
    public ObjectId BlockId { set => this["BlockId"] = value.ToString(); }

    public List<PartPort> GetPorts()
    {
      List<PartPort> ports = new List<PartPort>();
      foreach (string key in Data.Keys.Where(k => k.EndsWith(".Position")).ToList())
      {
        string name = key.Substring(0, key.Length - ".Position".Length);
        PartPort port = new PartPort(name, Acp.ToPoint(this[key]), Acp.ToPoint(this[name + ".Direction"]).GetAsVector());
        port.IsConnected = !string.IsNullOrEmpty(this[name + ".Connected"]);
        foreach (KeyValuePair<string, string> kv in Data)
          if (kv.Key.StartsWith(name + ".") && !s_portKeys.Contains(kv.Key.Substring(name.Length + 1)))
            port.Properties[kv.Key.Substring(name.Length + 1)] = kv.Value;
        ports.Add(port);
      }
      return ports;
    }

    /// <summary>Adds an open port with those properties.</summary>
    public void AddPort(string name, Point3d position, Vector3d direction, IDictionary<string, string> properties)
    {
      this[name + ".Position"] = Acp.ToText(position.GetAsVector());
      this[name + ".Direction"] = Acp.ToText(direction);
      foreach (KeyValuePair<string, string> kv in properties) this[name + "." + kv.Key] = kv.Value;
    }
  }

  /// <summary>An Autodesk connection point: a position, a direction and named properties.</summary>
  public class AdskConnectionPoint : Entity
  {
    static readonly string[] s_ownKeys = { "Position", "Direction", "Layer" };

    public AdskConnectionPoint() { }
    public AdskConnectionPoint(Point3d position, Vector3d direction)
    {
      this["Position"] = Acp.ToText(position.GetAsVector());
      this["Direction"] = Acp.ToText(direction);
    }

    public Point3d Position => Acp.ToPoint(this["Position"]);
    public Vector3d Direction => Acp.ToPoint(this["Direction"]).GetAsVector();
    /// <summary>A copy of the ACP's properties, name to value.</summary>
    public Dictionary<string, string> Properties => Data.Where(kv => !s_ownKeys.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
    public void SetProperty(string name, string value) { this[name] = value; }
  }

  static class Acp
  {
    internal static Point3d ToPoint(string text) { Point3d p; Editor.TryParsePoint(text, out p); return p; }
    internal static string ToText(Vector3d v) => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.X, v.Y, v.Z);
  }
}
