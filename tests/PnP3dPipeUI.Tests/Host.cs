using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PlantInstance;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for a test, as examples/RunCommands plays it: a project folder with
/// Project.txt, an open drawing, the plug-in's start, and commands run by name with typed answers.</summary>
public sealed class Host : IDisposable
{
  /// <summary>
  /// Each Host gets its own folder, so tests never see each other's project files.
  /// </summary>
  public string Folder { get; } = Path.Combine(Path.GetTempPath(), "pnp3d-" + Guid.NewGuid().ToString("N"));
  public Document Doc { get; }
  public Database Db => Doc.Database;

  /// <param name="project">lines of Project.txt</param>
  public Host(params string[] project)
  {
    // The folder and Project.txt must exist before OpenProject reads them. Spec tests write their
    // sheets into "Spec Sheets".
    Directory.CreateDirectory(Path.Combine(Folder, "Spec Sheets"));
    File.WriteAllLines(Path.Combine(Folder, "Project.txt"), project);
    PlantApplication.OpenProject(Folder);
    Doc = Application.DocumentManager.Open(Path.Combine(Folder, "drawing.txt"));
    // Gives output from the plug-in's start somewhere to go before any Run or Answer swaps in its
    // own writer.
    Doc.Editor.Out = new StringWriter();
    // Tests that read DisplayNames.xml point this at host.Folder instead.
    RegUtils.PlugInFolder = AppDomain.CurrentDomain.BaseDirectory;
    ((IExtensionApplication)Activator.CreateInstance(typeof(PnP3dPipeUIApplication).Assembly.GetCustomAttribute<ExtensionApplicationAttribute>().Type)).Initialize();
  }

  /// <summary>Runs the command of that name with the answers typed; returns what the command line showed.</summary>
  public string Run(string command, params string[] answers)
  {
    // Single throws if no command, or more than one, has that global name.
    MethodInfo m = typeof(PnP3dPipeUIApplication).Assembly.GetCustomAttributes<CommandClassAttribute>()
      .SelectMany(c => c.Type.GetMethods())
      .Single(x => x.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName == command);
    return Answer(() => m.Invoke(null, null), answers);
  }

  /// <summary>Calls action with the answers typed; returns what the command line showed.</summary>
  public string Answer(Action action, params string[] answers)
  {
    StringWriter output = new StringWriter();
    // One answer per line. The trailing newline ends the last answer too.
    Doc.Editor.In = new StringReader(string.Join("\n", answers) + "\n");
    Doc.Editor.Out = output;
    try { action(); }
    catch (TargetInvocationException e) { throw e.InnerException; }
    return output.ToString();
  }

  /// <summary>Adds an object of the drawing with that data ("key=value").</summary>
  public T Add<T>(params string[] data) where T : DBObject, new()
  {
    T o = new T();
    // Splits at the first '=' only, so a value may itself contain '='.
    foreach (string kv in data) o[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
    Db.Add(o);
    return o;
  }

  public void Dispose()
  {
    PlantApplication.CloseProject();
    // A file still held open must not fail the test.
    try { Directory.Delete(Folder, true); } catch (IOException) { }
  }
}
