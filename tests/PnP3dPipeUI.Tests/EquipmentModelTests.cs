/*
 * Exercises EquipmentType and its nozzle, category and nozzle-type parts directly, without
 * commands: serialization to an XML file, an XML stream, a gzip stream and a package, merging a
 * template into fabricated and library types, scaling to project units, writing settings sections,
 * nozzle parameters, properties, tags and catalogue parts, and the type tests and tooltips. Tests
 * that need script parameter data write a Scripts.txt into a new temp content folder and reset the
 * content manager, and Dispose restores the original folder and resets again. Hosts are built with
 * class, setting and tag-format lines, and the Piping part's DataLinksManager from them is passed
 * to the nozzle code.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PnP3dEquipment;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
using Xunit;

public class EquipmentModelTests : IDisposable
{
  /// <summary>
  /// Read once when the class is first used, so every test's Dispose restores the same folder.
  /// </summary>
  static readonly string s_content = PnP3dContentManager.ContentFolder;
  public void Dispose() { PnP3dContentManager.ContentFolder = s_content; PnP3dContentManager.Reset(); }

  static void Scripts(params string[] lines)
  {
    PnP3dContentManager.ContentFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
    File.WriteAllLines(Path.Combine(PnP3dContentManager.ContentFolder, "Scripts.txt"), lines);
    PnP3dContentManager.Reset();
  }

  static DataLinksManager Dlm => PlantApplication.ProjectPart("Piping").DataLinksManager;
  /// <summary>
  /// The name doubles as display name; type defaults to d, and the nozzle LOC uses i.
  /// </summary>
  static ParameterInfo P(string name, string value, string type = "d") => new ParameterInfo(name, name, "s", value, type, "", "");

  /// <summary>
  /// A tank with height 8 in, one shell category with D 4, and one nozzle with LOC 0, L 2, tag N-1
  /// and a hidden SizeRecordId, plus a hidden part property X; each test chooses the type letter.
  /// </summary>
  static EquipmentType Tank(string type)
  {
    EquipmentType et = new EquipmentType { Name = "Tank", GUID = "g1", Type = type, SubType = "V", LengthUnit = "in" };
    et.Parameters.Add(P("H", "8"));
    et.PartProperties.AddRange(new[] { new PropertyInfo("Tag", "T-1", "", ""), new PropertyInfo("Service", "W", "", ""), new PropertyInfo { Name = "X", Hidden = true } });
    et.Categories.Add(new CategoryInfo("Cylinder", "Shell", null));
    et.Categories[0].Parameters.Add(P("D", "4"));
    NozzleInfo n = new NozzleInfo("N1", "N1", null, 1);
    n.Parameters.AddRange(new[] { P("LOC", "0", "i"), P("L", "2") });
    n.PortProperties.AddRange(new[] { new PropertyInfo("Tag", "N-1", "", ""), new PropertyInfo { Name = "SizeRecordId", Hidden = true } });
    n.NozzleTypes.Add(new NozzleType { EndType = "FL" });
    et.Nozzles.Add(n);
    return et;
  }

  static void AssertSame(EquipmentType b)
  {
    // ToDefinitionString lists top-level, then category, then nozzle parameters as name=value
    // joined by commas.
    Assert.Equal("H=8,D=4,LOC=0,L=2 g1 F V in Shell N-1 FL", string.Join(" ", b.ToDefinitionString(), b.GUID, b.Type, b.SubType, b.LengthUnit,
      b.Categories[0].DisplayName, b.Nozzles[0].NozzleTag, b.Nozzles[0].NozzleTypes[0].EndType));
  }

  /// <summary>
  /// Subclassed only to reach the protected GetPackagePart and the package part constants.
  /// </summary>
  class Probe : EquipmentType
  {
    public static PackagePart Part(Package p) => GetPackagePart(p, PkgPlantEquipmentType, PkgPlantEquipmentTypeType);
  }

  [Fact]
  public void Serialization_RoundTripsXmlGzipAndPackage()
  {
    EquipmentType et = Tank("F");
    string file = Path.GetTempFileName();
    et.ToXmlFile(file);
    AssertSame(EquipmentType.FromXmlFile(file));
    MemoryStream xml = new MemoryStream(), gz = new MemoryStream();
    et.ToXmlStream(xml);
    AssertSame(EquipmentType.FromXmlStream(new MemoryStream(xml.ToArray())));
    // The gzip stream has to be rewound before it is read back.
    et.ToBinaryStream(gz);
    gz.Position = 0;
    AssertSame(EquipmentType.FromBinaryStream(gz));
    // The temp file is deleted first, so CreatePackage starts at a path with no file.
    File.Delete(file);
    et.CreatePackage(file);
    // SavePackage writes the type's current state into the package that CreatePackage created.
    et.SavePackage();
    using (Package p = Package.Open(file, FileMode.Open))
      AssertSame(EquipmentType.FromXmlStream(Probe.Part(p).GetStream()));
    File.Delete(file);
  }

  [Fact]
  public void SavePackage_Again_ReplacesTheLongerPart()
  {
    EquipmentType et = Tank("F");
    et.Nozzles.Add(new NozzleInfo("N2", "N2", null, 2));
    string file = Path.GetTempFileName();
    File.Delete(file);
    et.CreatePackage(file);
    // The package was first created with two nozzles and is now saved with none; reading zero
    // nozzles shows the shorter XML fully replaced the earlier part.
    et.Nozzles.Clear();
    et.SavePackage();
    using (Package p = Package.Open(file, FileMode.Open))
      Assert.Empty(EquipmentType.FromXmlStream(Probe.Part(p).GetStream()).Nozzles);
    File.Delete(file);
  }

  [Fact]
  public void MergeTemplate_RebuildsFabricatedAndMergesLibrary()
  {
    // Script data declaring the nozzle parameters LOC (integer, default 0) and L (default 1).
    Scripts("Script\tNozzle", "Param\tLOC\tType=i\tDefault=0", "Param\tL\tType=d\tDefault=1");
    using (new Host("Class\tNozzle\tTag=\tFacing=RF"))
    {
      EquipmentType src = Tank("F"), fab = new EquipmentType { Type = "F" }, lib = Tank("L");
      src.Categories.Add(new CategoryInfo("Handle", null, null));
      src.Nozzles[0].Parameters["LOC"].Value = "3";
      // The template comes from a fabricated tank with an extra Handle category and nozzle LOC 3.
      EquipmentType t = src.MakeTemplate();
      // Merged into an empty fabricated type, the categories are rebuilt: only Cylinder is left,
      // with its script tooltip and D=4,H=2000, the Handle category is dropped, and the nozzle
      // keeps LOC 3 and L 2 while its port properties gain the class default Facing=RF.
      fab.MergeTemplate(t, Dlm, false);
      CategoryInfo c = fab.Categories.Single();
      Assert.Equal("Cylinder|Cylindrical shell|D=4,H=2000", c.DisplayName + "|" + c.Tooltip + "|" + c.Parameters);
      Assert.Equal("LOC=3,L=2|Tag=N-1,Facing=RF", fab.Nozzles.Single().Parameters + "|" + fab.Nozzles[0].PortProperties);
      t.Categories[0].Parameters["D"].Value = "9";
      // A library type only takes over values: D becomes 9, its own Shell name stays, and no
      // Handle category is added.
      lib.MergeTemplate(t, Dlm, false);
      Assert.Equal("H=8,D=9,LOC=3,L=2|Shell", lib.ToDefinitionString() + "|" + lib.Categories.Single().DisplayName);
    }
  }

  [Fact]
  public void ScaleToProject_ScalesAllLengths()
  {
    using (new Host("Setting\tUnits=Metric"))
    {
      EquipmentType et = Tank("F");
      // In a metric project inch lengths scale by 25.4: H 8 to 203.2, D 4 to 101.6, L 2 to 50.8,
      // the integer LOC 0 stays 0, and the unit becomes mm.
      Assert.Equal(25.4, et.ScaleToProject());
      Assert.Equal("H=203.2,D=101.6,LOC=0,L=50.8|mm", et.ToDefinitionString() + "|" + et.LengthUnit);
    }
  }

  [Fact]
  public void ToRegistry_WritesTheEquipmentSettings()
  {
    ConfigurationSection root = new ConfigurationSection("Equipment");
    Tank("F").ToRegistry(root);
    // The type is written under a subsection named by its GUID, holding LengthUnit and Parameters,
    // and Categories and Nozzles each have a Count plus numbered subsections with __Name__ and
    // their own parameters.
    IConfigurationSection et = root.OpenSubsection("g1"), cl = et.OpenSubsection("Categories"), nl = et.OpenSubsection("Nozzles");
    IConfigurationSection c = cl.OpenSubsection("0"), n = nl.OpenSubsection("0");
    Func<IConfigurationSection, string, object> R = (s, name) => s.ReadProperty(name, null);
    Assert.Equal("in 8 1 Cylinder 4 1 N1 2", string.Join(" ", R(et, "LengthUnit"), R(et.OpenSubsection("Parameters"), "H"),
      R(cl, "Count"), R(c, "__Name__"), R(c, "D"), R(nl, "Count"), R(n, "__Name__"), R(n.OpenSubsection("Parameters"), "L")));
    // Part properties keep only Service, not Tag or the hidden X, while the nozzle keeps only its
    // hidden SizeRecordId, not Tag.
    Assert.Equal(new[] { "Service" }, ((ConfigurationSection)et.OpenSubsection("Properties")).PropertyNames);
    Assert.Equal(new[] { "SizeRecordId" }, ((ConfigurationSection)n.OpenSubsection("Properties")).PropertyNames);
  }

  [Fact]
  public void Nozzle_BuildsParametersPropertiesTagAndPart()
  {
    Scripts("Script\tNozzle", "Param\tLOC\tType=i\tDefault=0\tShortTip=Loc\tLongTip=Where", "Param\tL\tType=d\tDefault=1");
    using (Host host = new Host("Setting\tUnits=Metric", "Class\tNozzle\tTag=\tSizeRecordId=\tPrefix=N\tNumber=\tFacing=RF", "TagFormat\tNozzle\t[Nozzle.Prefix]-[Nozzle.Number]"))
    {
      NozzleInfo n = new NozzleInfo("N1", null, null, 0);
      // LOC takes the given 2 and L its script default 1; LOC's ShortTip and LongTip become
      // display name and tooltip, and the class property SizeRecordId comes out hidden.
      n.InitParameterList(true, true, "2");
      n.InitPropertyList(Dlm, true);
      Assert.Equal("LOC=2,L=1 Loc Where True", string.Join(" ", n.Parameters, n.Parameters["LOC"].DisplayName, n.Parameters["LOC"].Tooltip, n.PortProperties["SizeRecordId"].IsHidden()));
      n.NozzleTag = "P-12";
      // With true, P-12 is parsed against [Nozzle.Prefix]-[Nozzle.Number], filling Prefix P and
      // Number 12 and keeping the tag.
      Assert.Equal("P-12", n.MakeNozzleTag(Dlm, PpObjectId.Null, true));
      Assert.Equal("Tag=P-12,SizeRecordId=,Prefix=P,Number=12,Facing=RF", n.PortProperties.ToString());
      // Tag and Number are cleared and Prefix returns to the class default N.
      n.ResetTagRelatedProperties(Dlm);
      Assert.Equal("Tag=,SizeRecordId=,Prefix=N,Number=,Facing=RF", n.PortProperties.ToString());
      // With an object and false, the tag is built from that object's Prefix V and Number 3.
      Assert.Equal("V-3", n.MakeNozzleTag(Dlm, new PpObjectId(host.Add<Entity>("Prefix=V", "Number=3").ObjectId), false));

      string oldId = Guid.NewGuid().ToString(), newId = Guid.NewGuid().ToString(), spec = Path.Combine(host.Folder, "n.pspc");
      // A spec with one part and a row that migrates the old size record id to the part's new one.
      File.WriteAllLines(spec, new[] { "Part\tSizeRecordId=" + newId + "\tLinearUnit=in\tGeometryName=G\tGeometryDefinition=A=2\tFacing=FF",
        "Row\tMigratePartSizeRecordIds\tOldPartSizeRecordId=" + oldId + "\tNewPartSizeRecordId=" + newId });
      PartsRepository rep = PartsRepository.Open(spec);
      // With no size record id set, no part is found.
      Assert.Null(n.FindPart(rep));
      n.PartSizeRecordId = oldId;
      // The old id is found through the migration row and replaced on the nozzle by the new id.
      Part part = n.FindPart(rep);
      Assert.Equal(newId, n.PartSizeRecordId);
      string[] names = { "Facing", "Prefix", "GeometryName", "GeometryDefinition", "PortCount", "PartScale", "LinearUnit", "L" };
      // With the part: Facing FF, Prefix N, geometry G with A=2, PortCount 0, scale 25.4 from
      // inches into the metric project, unit in, L 1; without one: RF, N, empty geometry fields,
      // PortCount 2, scale 1, empty unit, L 1.
      Assert.Equal("FF N G A=2 0 25.4 in 1", string.Join(" ", names.Select(n.MakePart(part, Dlm).PropValue)));
      Assert.Equal("RF N   2 1  1", string.Join(" ", names.Select(n.MakePart(null, Dlm).PropValue)));
    }
  }

  [Fact]
  public void MakeNozzleTag_KeepsTextBeforeTheFirstField()
  {
    using (new Host("Class\tNozzle\tTag=\tNumber=", "TagFormat\tNozzle\tNZ-[Nozzle.Number]"))
    {
      NozzleInfo n = new NozzleInfo("N1", null, null, 0);
      n.InitPropertyList(Dlm, true);
      n.NozzleTag = "NZ-12";
      // The literal NZ- before the first field is skipped, so Number still gets 12 and the tag is
      // kept.
      Assert.Equal("NZ-12", n.MakeNozzleTag(Dlm, PpObjectId.Null, true));
      Assert.Equal("12", n.PortProperties["Number"].Value);
    }
  }

  [Fact]
  public void TypeTestsTextTooltipsAndHelpers()
  {
    EquipmentType et = Tank("C");
    Func<string, EquipmentType> T = t => new EquipmentType { Type = t };
    Assert.True(T("F").IsFabricatedEquipment() && T("L").IsLibraryEquipment() && T("C").IsParametricEquipment() && T("I").IsImportedEquipment() && !T("I").IsFabricatedEquipment());
    Assert.True(et.IsVerticalEquipment() && !et.IsHorizontalEquipment() && !T("F").IsVerticalEquipment());
    // ToString gives Name until DisplayName is set, then DisplayName.
    Assert.Equal("Tank", et.ToString());
    et.DisplayName = "Big";
    Assert.Equal("Big|H=8,D=4,LOC=0,L=2", et + "|" + et.ToDefinitionString());
    // The type's and nozzles' parameters take tips from the script named by the type (Tank) and
    // the category's from its own (Cylinder); the hidden L keeps display name L, skipping its
    // ShortTip, but still gets the LongTip as tooltip.
    Scripts("Script\tTank", "Param\tH\tShortTip=Ht\tLongTip=Total", "Param\tL\tShortTip=Len\tLongTip=Reach", "Script\tCylinder", "Param\tD\tLongTip=Dia");
    et.Nozzles[0].Parameters["L"].Hidden = true;
    et.InitTooltips();
    CategoryInfo c = et.Categories[0];
    c.InitTooltips();
    ParameterInfo h = et.Parameters["H"], l = et.Nozzles[0].Parameters["L"];
    Assert.Equal("Ht Total L Reach Dia", string.Join(" ", h.DisplayName, h.Tooltip, l.DisplayName, l.Tooltip, c.Parameters["D"].Tooltip));
    c.Parameters.Add(P("H", "1"));
    // SetParameter takes either an index (1 is the H just added) or a name.
    c.SetParameter(1, "5");
    c.SetParameter("D", "6");
    Assert.Equal("D=6,H=5", c.Parameters.ToString());
    NozzleType nt = new NozzleType { EndType = "FL", InsertMethod = 2, DisplayName = "Fl" }, m = new NozzleType { DisplayName = "O" };
    // MakeTemplate keeps EndType and InsertMethod but not DisplayName, so merging it leaves m's
    // own O, while Clone copies all three.
    m.MergeTemplate(nt.MakeTemplate());
    Assert.Equal("FL2Fl FL2O FL2", string.Join(" ", new[] { (NozzleType)nt.Clone(), m, nt.MakeTemplate() }.Select(x => x.EndType + x.InsertMethod + x.DisplayName)));
  }
}
