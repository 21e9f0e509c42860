/*
 * Builds, on first request, a cached dictionary of equipment primitive categories keyed by name.
 * It parses a tab-separated text file in which Param lines add parameters to the Primitive line
 * before them.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.Common;

namespace Autodesk.ProcessPower.PnP3dEquipment
{
  public class EquipmentPrimitives : Dictionary<string, CategoryInfo>
  {
    private static EquipmentPrimitives s_Primitives = null;
    private EquipmentPrimitives() { } 
    /// <summary>
    /// The fabricated-equipment primitives, read once from EquipmentPrimitives.txt beside the plug-in.
    /// </summary>
    public static EquipmentPrimitives GetPrimitives()
    {
      if (s_Primitives == null)
      {
        EquipmentPrimitives dict = new EquipmentPrimitives();
        CategoryInfo c = null;
        foreach (string line in File.ReadAllLines(Path.Combine(RegUtils.GetLocalMachineVerticalEnvPath(), "EquipmentPrimitives.txt")))
        {
          string[] f = line.Split('\t');
          if (f[0] == "Primitive")
          {
            c = new CategoryInfo(f[1], f[2], f[3]);
            // A repeated primitive name replaces the earlier entry, and later Param lines still go
            // to the new category.
            dict[f[1]] = c;
          }
          else if (f[0] == "Param")
          {
            // Param lines join the latest Primitive, so a Primitive line must come first. Each
            // Param line needs at least five tab-separated fields.
            c.Parameters.Add(new ParameterInfo(f[1], f[2], "s", f[4], f[3], "", ""));
          }
        }
        s_Primitives = dict;
      }
      return s_Primitives;
    }
  }
}
