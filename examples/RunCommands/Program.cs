// The host's part, played for the example: opens the Plant project folder and the drawing named on
// the command line, loads PnP3dPipeUI.dll, starts it, then reads standard input line by line. A line
// is a command name; the lines after it answer that command's prompts. At the end of input the
// drawing is saved.  Usage: RunCommands <project folder> <drawing file>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.PlantInstance;

static class Program
{
  static int Main(string[] args)
  {
    if (args.Length != 2)
    {
      Console.Error.WriteLine("usage: RunCommands <project folder> <drawing file>");
      return 2;
    }
    PlantApplication.OpenProject(args[0]);
    Document doc = Application.DocumentManager.Open(args[1]);

    string plugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PnP3dPipeUI.dll");
    RegUtils.PlugInFolder = Path.GetDirectoryName(plugIn);
    Assembly assembly = Assembly.LoadFrom(plugIn);
    IExtensionApplication app = (IExtensionApplication)Activator.CreateInstance(assembly.GetCustomAttribute<ExtensionApplicationAttribute>().Type);
    app.Initialize();

    Dictionary<string, MethodInfo> commands = assembly.GetCustomAttributes<CommandClassAttribute>()
      .SelectMany(c => c.Type.GetMethods())
      .Where(m => m.GetCustomAttribute<CommandMethodAttribute>() != null)
      .ToDictionary(m => m.GetCustomAttribute<CommandMethodAttribute>().GlobalName, StringComparer.OrdinalIgnoreCase);

    string line;
    while ((line = doc.Editor.In.ReadLine()) != null)
    {
      string name = line.Trim();
      if (name.Length == 0) continue;
      doc.Editor.WriteMessage("Command: {0}\n", name);
      MethodInfo command;
      if (commands.TryGetValue(name, out command))
      {
        try { command.Invoke(null, null); }
        catch (TargetInvocationException e) { doc.Editor.WriteMessage("\n; error: {0}\n", e.InnerException.Message); }
      }
      else
        doc.Editor.WriteMessage("Unknown command \"{0}\".\n", name);
    }
    app.Terminate();
    doc.Database.SaveAs(args[1]);
    return 0;
  }
}
