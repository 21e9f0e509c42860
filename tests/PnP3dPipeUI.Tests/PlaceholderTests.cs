/*
 * xUnit tests for placeholder and custom-part type lists, placeholder part properties, tag
 * assignment and the spec-check helpers, all read from a project opened by Host. Each test opens a
 * Host in a using block and writes spec sheets, content scripts or display-name files under
 * host.Folder. It then calls the code under test and asserts what that code read back. The
 * custom-parts folder and the content folder are shared static settings, so the tests that change
 * them put the old value back before the Host closes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PnP3dPlaceholderUtil;
using Autodesk.ProcessPower.PnP3dSpecUI;
using Autodesk.ProcessPower.PnP3dTagUtil;
using Xunit;
using Spec = Autodesk.ProcessPower.PnP3dSpecUI.PnP3dSpecCheckUpdateUtilMgd;
using Util = Autodesk.ProcessPower.PnP3dPlaceholderUtil.PnP3dPlaceholderUtil;

public class PlaceholderTests
{
  /// <summary>
  /// Tab-separated spec sheet rows. The Elbow port's EndCondition BV is read back as the EndType
  /// property, and Pipe's definition holds three values: D, L and OF.
  /// </summary>
  const string Elbow = "Part\tPnPClassName=Elbow\tGeometryName=CPEL\tGeometryDefinition=A=1,B=2,C=3\tContentDomain=P3D\nPort\tEndCondition=BV\n";
  const string Pipe = "Part\tPnPClassName=Pipe\tGeometryName=CPP\tGeometryDefinition=D=50,L=100,OF=0\tContentDomain=P3D\n";
  const string Valve = "Part\tPnPClassName=Valve\n";

  static string Write(string path, string text)
  {
    Directory.CreateDirectory(Path.GetDirectoryName(path));
    File.WriteAllText(path, text);
    return Path.GetDirectoryName(path);
  }

  /// <summary>
  /// Writes a one-entry strings file; type picks the table, PartType for part names or PartProperty
  /// for property names.
  /// </summary>
  static void Names(string path, string type, string name, string text) =>
    Write(path, $"<Strings><String Type=\"{type}\" Name=\"{name}\">{text}</String></Strings>");

  [Fact]
  public void TypeLists_ReadThePlaceholderAndCustomPartsSpecs()
  {
    // The metric units setting is what makes list[0].Imperial false below.
    using (Host host = new Host("Setting\tUnits=Metric"))
    {
      Write(Path.Combine(host.Folder, "Spec Sheets", "PlaceHolder Metric.pspc"), Elbow + Pipe);
      PnP3dCPackCommon cpack = PnP3dContentConfig.GetInstance().CPackCommon;
      string old = cpack.CustomPartsSepcsFolderPath;
      cpack.CustomPartsSepcsFolderPath = Write(Path.Combine(host.Folder, "Custom", "CustomParts Metric.pspc"), Pipe + Valve);
      RegUtils.PlugInFolder = host.Folder;
      // The display-names file sits in the current UI culture's folder and renames part type Elbow
      // to "Elbow 90", while Pipe keeps its class name.
      Names(Path.Combine(host.Folder, CultureInfo.CurrentUICulture.Name, "DisplayNames.xml"), "PartType", "Elbow", "Elbow 90");

      var list = PlaceholderTypes.GetPlaceholderTypeList(false);
      Assert.Equal(new[] { "Elbow 90", "Pipe" }, list.Select(t => t.PartDisplayName));
      Assert.Equal("Elbow", list[0].PartType);
      Assert.False(list[0].Imperial);
      Assert.Equal("Pipe", ((PlaceholderType)list[1].Clone()).PartDisplayName);
      // The custom sheet holds Pipe and Valve, but the expected list has only Valve; Pipe is
      // already on the placeholder sheet.
      Assert.Equal("Valve", PlaceholderTypes.GetCustomPartsTypeList(false).Single().PartType);
      cpack.CustomPartsSepcsFolderPath = old;
      // With the custom folder restored and only the metric placeholder sheet present,
      // availability is expected false; writing the Imperial sheet turns it true.
      Assert.False(PlaceholderTypes.IsPlaceholderSpecAvailable());
      Write(Path.Combine(host.Folder, "Spec Sheets", "PlaceHolder Imperial.pspc"), Valve);
      Assert.True(PlaceholderTypes.IsPlaceholderSpecAvailable());
    }
  }

  [Fact]
  public unsafe void NoSpecOrNoProject_GivesNothing()
  {
    using (Host host = new Host())
    {
      Assert.Empty(PlaceholderTypes.GetPlaceholderTypeList(true));
      // The id is taken while the project is still open, so isPlaceHolder below is checked on a
      // placeholder-spec entity after the project has closed.
      AcDbObjectId id = new AcDbObjectId { m_stub = host.Add<Entity>("PnPClassName=Elbow", "Spec=PlaceHolder Metric").ObjectId.OldIdPtr.ToInt64() };
      PlantApplication.CloseProject();
      Assert.Empty(PlaceholderTypes.GetPlaceholderTypeList(true));
      Assert.False(PlaceholderTypes.IsPlaceholderSpecAvailable());
      Assert.False(Module1.isPlaceHolder(&id));
      Assert.Equal("", Spec.CurrentSpec);
      Assert.Null(Spec.Get3dLinksManager());
      Assert.False(Spec.DrawingCanAccept3dParts(host.Db));
    }
  }

  [Fact]
  public void PlaceholderType_ReadsPropertiesParametersAndImages()
  {
    using (Host host = new Host("Setting\tUnits=Metric"))
    {
      string old = PnP3dContentManager.ContentFolder;
      PnP3dContentManager.ContentFolder = Write(Path.Combine(host.Folder, "Content", "Scripts.txt"),
        "Script\tCPEL\nParam\tA\tType=LENGTH\nParam\tB\tType=ANGLE\nParam\tC\tType=LENGTH0\nScript\tCPP\nParam\tD\tType=LENGTH\nParam\tL\tType=LENGTH\nParam\tOF\tType=LENGTH\n");
      // Reset makes the content manager read the folder it was just pointed at.
      PnP3dContentManager.Reset();
      // Images are looked up as "<geometry>.png" and "<part type>_sizing.png". Pipe (CPP)
      // therefore gets a plain image, and Elbow gets only a sizing image.
      new Bitmap(1, 1).Save(Path.Combine(host.Folder, "Content", "CPP.png"));
      new Bitmap(1, 1).Save(Path.Combine(host.Folder, "Content", "Elbow_sizing.png"));
      Write(Path.Combine(host.Folder, "Spec Sheets", "PlaceHolder Metric.pspc"), Elbow + Pipe);
      // This file is at the root of host.Folder, not in a culture folder, and still supplies
      // "Werkstoff" for Material.
      Names(Path.Combine(host.Folder, "DisplayNames.xml"), "PartProperty", "Material", "Werkstoff");

      var list = PlaceholderTypes.GetPlaceholderTypeList(false);
      PlaceholderType elbow = list[0], pipe = list[1];
      Assert.Equal(new[] { "d", "a", "d0" }, elbow.Parameters.Select(p => p.Type));
      // The definition string is the spec's A=1,B=2,C=3 with __unique__=1 appended.
      Assert.Equal("A=1,B=2,C=3,__unique__=1", elbow.ToDefinitionString());
      // Pipe's definition lists D, L and OF, yet only D is expected as a parameter.
      Assert.Single(pipe.Parameters);
      Assert.Equal("D=50", pipe.GetStringedParameters());
      Assert.Equal(16, elbow.PartProperties.Count);
      Assert.Equal("Werkstoff", elbow.PartProperties["Material"].DisplayName);
      // A property with no display-name entry shows its own name.
      Assert.Equal("PnPID", elbow.PartProperties["PnPID"].DisplayName);
      Assert.Equal("BV", elbow.PartProperties["EndType"].Value);
      Assert.Equal(ProjectUnitsType.Metric, PlaceholderType.GetProjectUnitsType());
      Assert.NotNull(pipe.Image);
      Assert.Null(elbow.Image);
      Assert.NotNull(elbow.SizingImage);
      PnP3dContentManager.ContentFolder = old;
      PnP3dContentManager.Reset();
    }
  }

  [Fact]
  public unsafe void PlaceholderAndCustomPartRows_AreToldApart()
  {
    using (Host host = new Host())
    {
      var links = Spec.Get3dLinksManager();
      ObjectId ph = host.Add<Entity>("PnPClassName=Elbow", "Spec=PlaceHolder Metric").ObjectId;
      ObjectId cp = host.Add<Entity>("PnPClassName=Valve", "Spec=CustomParts Imperial").ObjectId;
      Assert.True(PlaceholderType.isPartPlaceholder(links.FindRowId(ph)));
      Assert.False(PlaceholderType.isPartCustomPart(links.FindRowId(ph)));
      Assert.True(PlaceholderType.isPartCustomPart(links.FindRowId(cp)));
      Assert.False(PlaceholderType.isPartPlaceholder(links.FindRowId(cp)));
      AcDbObjectId a = new AcDbObjectId { m_stub = ph.OldIdPtr.ToInt64() }, b = new AcDbObjectId { m_stub = cp.OldIdPtr.ToInt64() };
      Assert.True(Module1.isPlaceHolder(&a));
      Assert.False(Module1.isPlaceHolder(&b));
      // With null and true, isPartPlaceholder accepts the custom-part entity that isPlaceHolder
      // rejects on the line above.
      Assert.True(Module1.isPartPlaceholder(&b, null, true));
    }
  }

  [Fact]
  public unsafe void AssignTagWithSubProps_SetsTheTagAndItsFields()
  {
    using (Host host = new Host())
    {
      Entity pipe = host.Add<Entity>("PnPClassName=Pipe");
      AcDbObjectId id = new AcDbObjectId { m_stub = pipe.ObjectId.OldIdPtr.ToInt64() };
      // The format's [Pipe.Prefix] and [Pipe.Number] fields split "P-101" at the dash into Prefix
      // "P" and Number "101".
      Util.AssignTagWithSubProps(&id, "P-101", "[Pipe.Prefix]-[Pipe.Number]");
      Assert.Equal(new[] { "P-101", "P", "101" }, new[] { pipe["Tag"], pipe["Prefix"], pipe["Number"] });
      // With a null format only Tag changes, so Number keeps the 101 from the first call.
      Util.AssignTagWithSubProps(&id, "P-102", null);
      Assert.Equal(new[] { "P-102", "101" }, new[] { pipe["Tag"], pipe["Number"] });
      Assert.Equal(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), Util.AcadPath());
    }
  }

  [Fact]
  public void CheckAllInSameGroup_GivesTheSharedGroupOrMinusOne()
  {
    using (Host host = new Host())
    {
      ObjectId a = host.Add<Entity>("PnPClassName=Pipe", "LineGroupId=7").ObjectId;
      ObjectId b = host.Add<Entity>("PnPClassName=Elbow", "LineGroupId=7").ObjectId;
      ObjectId c = host.Add<Entity>("PnPClassName=Pipe", "LineGroupId=8").ObjectId;
      // a and b share group 7, so the result is 7; adding c from group 8, or passing no ids at
      // all, gives -1.
      Assert.Equal(7, PnP3dTagFormat.checkAllInSameGroup(new ObjectIdCollection(new[] { a, b })));
      Assert.Equal(-1, PnP3dTagFormat.checkAllInSameGroup(new ObjectIdCollection(new[] { a, b, c })));
      Assert.Equal(-1, PnP3dTagFormat.checkAllInSameGroup(new ObjectIdCollection()));
    }
  }

  [Fact]
  public void SpecCheckUtilities_ReadTheProjectDrawingAndCommandLine()
  {
    using (Host host = new Host())
    {
      PlantApplication.ProjectPart("Piping").Settings["CurrentSpec"] = "CS300";
      Assert.Equal("CS300", Spec.CurrentSpec);
      Assert.Same(PlantApplication.ProjectPart("Piping").DataLinksManager, Spec.Get3dLinksManager());
      Assert.True(Spec.DrawingCanAccept3dParts(host.Db));
      // A database opened from a different file is refused, while the host's own drawing is
      // accepted.
      Database other = Database.Open(Path.Combine(Path.GetTempPath(), "elsewhere.txt"));
      Assert.False(Spec.DrawingCanAccept3dParts(other));
      other.Close();
      // Pending command-line input ("x") counts as busy; empty input does not.
      host.Doc.Editor.In = new StringReader("x");
      Assert.True(Spec.IsAcadBusy());
      host.Doc.Editor.In = new StringReader("");
      Assert.False(Spec.IsAcadBusy());
      Assert.False(PnP3dInsertPartsWhileRouting.IsPipeRoutingActive());
    }
  }

  [Fact]
  public void CurrentSpec_ComesFromTheProjectFileUnlessSetOnPiping()
  {
    // CurrentSpec comes from the project file's CS300 until the Piping part's own setting is
    // written.
    using (new Host("Setting\tCurrentSpec=CS300"))
    {
      Assert.Equal("CS300", Spec.CurrentSpec);
      PlantApplication.ProjectPart("Piping").Settings["CurrentSpec"] = "CS150";
      Assert.Equal("CS150", Spec.CurrentSpec);
    }
  }
}
