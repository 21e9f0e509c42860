// Stand-in for Autodesk.AutoCAD.ApplicationServices: the application, its open document and the
// user profile's configuration sections (kept in memory). Plain stand-in, not AutoCAD.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
  public class Document
  {
    internal Document(Database db) { Database = db; }
    public Database Database { get; }
    public Editor Editor { get; } = new Editor();
  }

  public class DocumentCollection
  {
    public Document MdiActiveDocument { get; private set; }

    /// <summary>Opens the drawing file (a new drawing when it does not exist) and makes it current.</summary>
    public Document Open(string fileName)
    {
      Document doc = new Document(Database.Open(fileName));
      Document old = MdiActiveDocument;
      if (old != null) { doc.Editor.In = old.Editor.In; doc.Editor.Out = old.Editor.Out; old.Database.Close(); }
      MdiActiveDocument = doc;
      Database.WorkingDatabase = doc.Database;
      return doc;
    }
  }

  public static class Application
  {
    public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

    /// <summary>The COM application object (an Interop.AcadApplication).</summary>
    public static object AcadApplication { get; } = new HostAcadApplication();

    /// <summary>The user profile: named configuration sections, kept in memory.</summary>
    public static ConfigurationSection UserConfigurationManager { get; } = new ConfigurationSection("Profile");
  }

  class HostAcadApplication : Autodesk.AutoCAD.Interop.AcadApplication
  {
    public string Path => AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
  }

  public interface IConfigurationSection : IDisposable
  {
    string Name { get; }
    IConfigurationSection CreateSubsection(string name);
    IConfigurationSection OpenSubsection(string name);
    void WriteProperty(string name, object value);
    object ReadProperty(string name, object defaultValue);
    bool ContainsProperty(string name);
  }

  /// <summary>A configuration section with values and subsections; creating an existing one opens it.</summary>
  public class ConfigurationSection : IConfigurationSection
  {
    readonly Dictionary<string, ConfigurationSection> m_subs = new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

    public ConfigurationSection(string name) { Name = name; }
    public string Name { get; }
    public IConfigurationSection CreateSubsection(string name)
    {
      ConfigurationSection s;
      if (!m_subs.TryGetValue(name, out s)) m_subs[name] = s = new ConfigurationSection(name);
      return s;
    }
    public IConfigurationSection OpenSubsection(string name)
    {
      ConfigurationSection s;
      return m_subs.TryGetValue(name, out s) ? s : null;
    }
    public void WriteProperty(string name, object value) { m_values[name] = value; }
    public object ReadProperty(string name, object defaultValue)
    {
      object v;
      return m_values.TryGetValue(name, out v) ? v : defaultValue;
    }
    public bool ContainsProperty(string name) => m_values.ContainsKey(name);
    public IEnumerable<string> PropertyNames => m_values.Keys;
    public void Dispose() { }
  }
}
