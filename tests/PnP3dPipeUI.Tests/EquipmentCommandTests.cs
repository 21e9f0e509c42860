/*
 * Runs the equipment commands through a Host and checks the drawing and the editor output: turning
 * 3D solids into an equipment with an imported type, opening the create, modify and convert forms,
 * attaching and detaching solids, and refusing wrong picks without any change. It also covers
 * UIWrapper's saved settings, storing a type on a block and reading it back, and the nozzle jig's
 * mapping of prompt results. The Convert helper gives later tests a tagged equipment that carries
 * type data, which a directly added Equipment lacks.
 */
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.PnP3dEquipment;
using Autodesk.ProcessPower.PnP3dObjects;
using Xunit;

public class EquipmentCommandTests
{
  /// <summary>
  /// Objects are picked by their handle text in the answers.
  /// </summary>
  static string H(DBObject o) => o.ObjectId.Handle.ToString();

  /// <summary>
  /// Runs the command-line convert with the solids' handles joined by spaces and the tag, then
  /// returns the last Equipment in the database as the new one.
  /// </summary>
  static Equipment Convert(Host host, string tag, params DBObject[] solids)
  {
    host.Run("-PLANTEQUIPMENTCONVERT", string.Join(" ", solids.Select(H)), tag);
    return host.Db.OfType<Equipment>().Last();
  }

  /// <summary>
  /// One part property besides Tag, one top-level parameter, one category and one nozzle, each with
  /// a single value, so the settings and blob tests can check every level of the type.
  /// </summary>
  static EquipmentType Sample()
  {
    EquipmentType t = new EquipmentType { GUID = "g-1", Type = "F", LengthUnit = "mm" };
    t.PartProperties.Add(new PropertyInfo("Tag", "T-1", "", "Tag"));
    t.PartProperties.Add(new PropertyInfo("Material", "CS", "", "Material"));
    t.Parameters.Add(new ParameterInfo("H", "H", "s", "100", "d", "mm", "mm"));
    CategoryInfo c = new CategoryInfo("Cylinder", "Cylinder", null);
    c.Parameters.Add(new ParameterInfo("D", "D", "s", "50", "d", "mm", "mm"));
    t.Categories.Add(c);
    NozzleInfo n = new NozzleInfo("N1", "N1", null, 1);
    n.Parameters.Add(new ParameterInfo("L", "L", "s", "20", "d", "mm", "mm"));
    n.PortProperties.Add(new PropertyInfo("Facing", "RF", "", "Facing"));
    t.Nozzles.Add(n);
    return t;
  }

  [Fact]
  public void ConvertCli_TurnsTheSolidsIntoAnEquipmentWithItsType()
  {
    using (Host host = new Host())
    {
      Solid3d a = host.Add<Solid3d>(), b = host.Add<Solid3d>();
      string shown = host.Run("-PLANTEQUIPMENTCONVERT", H(a) + " " + H(b), "P-101");
      Equipment eq = host.Db.OfType<Equipment>().Single();
      Assert.Contains("Equipment P-101 created from 2 object(s)", shown);
      Assert.Equal("P-101", eq.Tag);
      // The equipment's block lists the converted solids' handles under Entities, in the order
      // picked.
      Assert.Equal(H(a) + " " + H(b), eq.BlockId.GetObject()["Entities"]);
      // The type read from the instance carries the tag and the imported type letter, which the
      // modify test shows as I.
      EquipmentType t = UIWrapper.retrieveFromInstance(eq.ObjectId);
      Assert.Equal("P-101", t.EquipmentTag);
      Assert.True(t.IsImportedEquipment());
    }
  }

  [Fact]
  public void ConvertDialog_OpensTheFormForThePickedSolids()
  {
    using (Host host = new Host())
    {
      Solid3d a = host.Add<Solid3d>();
      // Without the leading dash, convert only opens the dialog for the picked solids, so no
      // equipment is created.
      Assert.Contains("Convert to Equipment dialog opened for " + H(a), host.Run("PLANTEQUIPMENTCONVERT", H(a)));
      Assert.Empty(host.Db.OfType<Equipment>());
    }
  }

  [Fact]
  public void Modify_TakesThePickFirstEquipmentAndTheFormSavesTheNewTag()
  {
    using (Host host = new Host())
    {
      Equipment eq = Convert(host, "P-101", host.Add<Solid3d>());
      // With a pick-first selection the command does not prompt (no Select text), so the only
      // answer, P-102, goes to the form's tag prompt.
      host.Doc.Editor.SetImpliedSelection(new[] { eq.ObjectId });
      string shown = host.Run("PLANTEQUIPMENTMODIFY", "P-102");
      // The form reports the tag as it was before the change.
      Assert.Contains("Modify Equipment dialog opened for " + H(eq) + " (type I, tag \"P-101\")", shown);
      Assert.DoesNotContain("Select", shown);
      Assert.Equal("P-102", eq.Tag);
      Assert.Equal("P-102", UIWrapper.retrieveFromInstance(eq.ObjectId).EquipmentTag);
      // The implied selection is cleared once the command has used it.
      Assert.Equal(PromptStatus.Error, host.Doc.Editor.SelectImplied().Status);
    }
  }

  [Fact]
  public void AttachAndDetach_ChangeTheAttachedObjects()
  {
    using (Host host = new Host())
    {
      Equipment eq = Convert(host, "P-1", host.Add<Solid3d>());
      Solid3d a = host.Add<Solid3d>(), b = host.Add<Solid3d>();
      // Both solids are picked in one answer separated by a comma and are stored in that order.
      Assert.Contains("2 object(s) attached to P-1", host.Run("PLANTEQUIPMENTATTACH", H(eq), H(a) + "," + H(b)));
      Assert.Equal(new[] { a.ObjectId, b.ObjectId }, eq.AttachedObjects);
      // Picking only the equipment for detach removes both attached solids.
      Assert.Contains("2 object(s) detached from P-1", host.Run("PLANTEQUIPMENTDETACH", H(eq)));
      Assert.Empty(eq.AttachedObjects);
    }
  }

  [Theory]
  [InlineData("PLANTEQUIPMENTCREATE", "Create Equipment dialog opened.")]
  [InlineData("-PLANTEQUIPMENTCREATE", "-PLANTEQUIPMENTCREATE form opened.")]
  [InlineData("-PLANTEQUIPMENTMODIFY", "-PLANTEQUIPMENTMODIFY form opened.")]
  [InlineData("-PLANTEQUIPMENT", "-PLANTEQUIPMENT form opened.")]
  public void FormCommands_OpenTheirForms(string command, string form)
  {
    // None of these forms works on a selection, so the message ends right after "opened".
    using (Host host = new Host())
      Assert.Contains(form, host.Run(command));
  }

  [Fact]
  public void WrongPicks_SaySoAndChangeNothing()
  {
    using (Host host = new Host())
    {
      Solid3d s = host.Add<Solid3d>();
      Equipment bare = host.Add<Equipment>("Tag=E-0");
      Equipment eq = Convert(host, "P-1", host.Add<Solid3d>());
      // The object count before the wrong picks; none of the runs below may change it.
      int count = host.Db.Objects.Count();
      // Each wrong pick gets its own message: no object for 99, a solid where an equipment is
      // wanted, an equipment added directly with no type data, a non-solid among convert or attach
      // picks, and two picks for detach.
      Assert.Contains("Nothing selected", host.Run("PLANTEQUIPMENTMODIFY", "99"));
      Assert.Contains("Select one equipment", host.Run("PLANTEQUIPMENTMODIFY", H(s)));
      Assert.Contains("has no equipment data", host.Run("PLANTEQUIPMENTMODIFY", H(bare)));
      Assert.Contains("Only 3D solids", host.Run("-PLANTEQUIPMENTCONVERT", H(s) + " " + H(eq)));
      Assert.Contains("Only 3D solids", host.Run("PLANTEQUIPMENTATTACH", H(eq), H(bare)));
      Assert.Contains("Select one equipment", host.Run("PLANTEQUIPMENTDETACH", H(eq) + " " + H(bare)));
      // An empty tag answer ends convert without creating an equipment.
      Assert.DoesNotContain("created", host.Run("-PLANTEQUIPMENTCONVERT", H(s), ""));
      Assert.Equal(count, host.Db.Objects.Count());
      Assert.Empty(eq.AttachedObjects);
      Assert.Equal("P-1", eq.Tag);
    }
  }

  [Fact]
  public void SaveSettingsRetrieveSettings_RestoreTheValuesButNotTheTag()
  {
    UIWrapper.initialize();
    EquipmentType t = Sample();
    UIWrapper.SaveSettings(t);
    EquipmentType u = Sample();
    u.LengthUnit = "in";
    // Every value is overwritten with x so the check can tell which ones RetrieveSettings
    // restores.
    u.EquipmentTag = u.PartProperties["Material"].Value = u.Parameters["H"].Value = "x";
    u.Categories[0].Parameters["D"].Value = u.Nozzles[0].Parameters["L"].Value = u.Nozzles[0].PortProperties["Facing"].Value = "x";
    // The unit and all parameter and property values come back from the saved type, but
    // EquipmentTag stays x.
    UIWrapper.RetrieveSettings(u);
    Assert.Equal(new[] { "mm", "x", "CS", "100", "50", "20", "RF" }, new[] { u.LengthUnit, u.EquipmentTag, u.PartProperties["Material"].Value,
      u.Parameters["H"].Value, u.Categories[0].Parameters["D"].Value, u.Nozzles[0].Parameters["L"].Value, u.Nozzles[0].PortProperties["Facing"].Value });
    UIWrapper.SetSnapshotDirectory("/snapshots");
    Assert.Equal("/snapshots", UIWrapper.GetSnapshotDirectory());
  }

  [Fact]
  public void SaveBlobGetBlob_RoundTripTheTypeOnTheBlock()
  {
    using (Host host = new Host())
    {
      BlockTableRecord block = host.Add<BlockTableRecord>("Name=B");
      // The block is addressed as an AcDbObjectId built from its old id pointer value.
      AcDbObjectId id = new AcDbObjectId { m_stub = block.ObjectId.OldIdPtr.ToInt64() };
      // A block with no type saved yet gives null.
      Assert.Null(UIWrapper.getBlob(default(AcDbObjectId), id));
      Assert.True(UIWrapper.saveBlob(Sample(), id));
      EquipmentType t = UIWrapper.getBlob(default(AcDbObjectId), id);
      Assert.Equal("g-1", t.GUID);
      Assert.Equal("T-1", t.EquipmentTag);
      Assert.Equal("50", t.Categories.Single().Parameters["D"].Value);
      Assert.Equal("RF", t.Nozzles.Single().PortProperties["Facing"].Value);
      // With the id 999999, saveBlob returns false.
      Assert.False(UIWrapper.saveBlob(t, new AcDbObjectId { m_stub = 999999 }));
    }
  }

  [Fact]
  public unsafe void NozzleJig_MapsTheDragStatusAndReleasesTheCommand()
  {
    using (Host host = new Host())
    {
      // The command struct is allocated with Module1.@new and handed to the jig; after Dispose,
      // GetImp returns null.
      AcPp3dEquipmentNozzleMoveCmd* cmd = (AcPp3dEquipmentNozzleMoveCmd*)Module1.@new((ulong)sizeof(AcPp3dEquipmentNozzleMoveCmd));
      NozzleJig jig = new NozzleJig(cmd);
      var status = new PromptStatus[3];
      // Answers in order: 12.5 to the first jig, an empty reply to the second, ^C to the third,
      // giving OK, OK, Cancel. The stored value stays 12.5 after the empty reply, and the port
      // index is 3 from the last, cancelled call.
      string shown = host.Answer(() => { status[0] = jig.Jig(2, "L"); status[1] = jig.Jig(2, "L"); status[2] = jig.Jig(3, "A"); }, "12.5", "", "^C");
      Assert.Contains("Specify L of nozzle 2:", shown);
      Assert.Equal(new[] { PromptStatus.OK, PromptStatus.OK, PromptStatus.Cancel }, status);
      Assert.Equal(12.5, cmd->m_value);
      Assert.Equal(3, cmd->m_portIndex);
      jig.Dispose();
      Assert.True(jig.GetImp() == null);
    }
  }
}
