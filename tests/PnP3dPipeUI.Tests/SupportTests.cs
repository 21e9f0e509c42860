/*
 * Tests the pipe-support helpers: the support script catalogue, how a part's support type is
 * chosen, parameter lists and entities built from content scripts, the script-group data set, the
 * distance prompt and SupportInfo ordering. xUnit creates one instance per test and disposes it
 * after, so m_content captures the content folder before Project() repoints it. Dispose puts it
 * back and resets the content manager, so the next test reads the original content.
 */
using System;
using System.Data;
using System.IO;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PnP3dPipeSupport;
using Autodesk.ProcessPower.PnP3dPipeSupportsUtil;
using Xunit;

public class SupportTests : IDisposable
{
  readonly string m_content = PnP3dContentManager.ContentFolder;
  public void Dispose() { PnP3dContentManager.ContentFolder = m_content; PnP3dContentManager.Reset(); }

  static SupportInfo Info(string name, SupportType type) => new SupportInfo { ScriptName = name, Type = type };

  // a metric project whose content has script CSGB001 (2 ports, parameter L) and the 2" pipe OD
  static Host Project()
  {
    Host host = new Host("Setting\tUnits=Metric");
    File.WriteAllLines(Path.Combine(host.Folder, "Scripts.txt"), new[] { "Script\tCSGB001\tConnPortNum=2", "Param\tL\tType=d", "PipeOD\tin\t2=2.375" });
    PnP3dContentManager.ContentFolder = host.Folder;
    PnP3dContentManager.Reset();
    return host;
  }

  [Fact]
  public unsafe void CanFlipSupport_IsTheScriptsCanFlipOrTrueWhenUnknown()
  {
    // fixed pins each string, so its characters can be passed as a char pointer. The lowercase
    // name still finds CSGD001, whose CanFlip is false, and an unknown script gives true.
    fixed (char* known = "csgd001") Assert.False(Module1.canFlipSupport(known));
    fixed (char* unknown = "NOSUCH") Assert.True(Module1.canFlipSupport(unknown));
  }

  [Fact]
  public void Scripts_ComeFromTheDataFileAndAreFoundIgnoringCase()
  {
    // The catalogue lists CSGB001 then CSGD001, and lookup ignores case.
    Assert.Equal(new[] { "CSGB001", "CSGD001" }, System.Linq.Enumerable.Select(SupportHelper.Scripts, s => s.ScriptName));
    SupportInfo leg = SupportHelper.FindSupportInfo("csgd001");
    Assert.Equal(new object[] { "Dummy legs", "Dummy leg", SupportType.eDummyLeg, "DUMMY", true, false },
                 new object[] { leg.GroupDescription, leg.ScriptDescription, leg.Type, leg.IsoSKey, leg.CanRotate, leg.CanFlip });
    Assert.Null(SupportHelper.FindSupportInfo("NOSUCH"));
  }

  [Fact]
  public void GetSupportType_ReadsTheIsoSKeyWordThenTheNameRules()
  {
    PartSizeProperties part = new PartSizeProperties { Name = "CSGD001", Domain = "P3D" };
    Assert.Equal(SupportType.eDummyLeg, SupportHelper.GetSupportType(part));
    // A lowercase "trapezebar" IsoSKey outranks the dummy-leg type the name alone gives.
    part.SetPropValue("IsoSKey", "trapezebar");
    Assert.Equal(SupportType.eTrapezeBar, SupportHelper.GetSupportType(part));
    // A CSGE-named part in domain ACP is a plain support, and a name matching no rule is custom.
    Assert.Equal(SupportType.eSupport, SupportHelper.GetSupportType(new PartSizeProperties { Name = "CSGE002", Domain = "ACP" }));
    Assert.Equal(SupportType.eCustom, SupportHelper.GetSupportType(new PartSizeProperties { Name = "custom" }));
  }

  [Fact]
  public void InitParameterList_TakesThePipeODInProjectUnitAndTheScriptsPortsAndParameters()
  {
    using (Project())
    {
      SupportInfo shoe = Info("CSGB001", SupportType.eSupport), custom = Info("Custom", SupportType.eCustom);
      // The shoe gets 2 ports from ConnPortNum=2 and its one parameter L. A custom support gets 1
      // port and a null parameter list.
      shoe.InitParameterList(new NominalDiameter("in", 2));
      custom.InitParameterList(new NominalDiameter("in", 2));
      Assert.Equal(60.325, shoe.OuterDiameter, 6);
      Assert.Equal(2, shoe.PortCount);
      Assert.Equal("L", Assert.Single(shoe.Parameters).Name);
      Assert.Equal(1, custom.PortCount);
      Assert.Null(custom.Parameters);
    }
  }

  [Fact]
  public void CreateSupportEntity_AddsTheScriptsSupportAndNoneForACustomOne()
  {
    using (Host host = Project())
    {
      SupportInfo shoe = Info("CSGB001", SupportType.eSupport);
      shoe.InitParameterList(new NominalDiameter("in", 2));
      shoe.Parameters["L"].Value = "100";
      Support s = SupportHelper.CreateSupportEntity(shoe, host.Db, out PartSizeProperties part);
      Assert.Same(s, Assert.Single(host.Db.OfType<Support>()));
      // All values come back as strings: the script name, nominal size "2", the metric OD "60.325"
      // and the L value set above.
      Assert.Equal(new[] { "CSGB001", "2", "60.325", "100" }, new[] { s["Name"], s["NominalDiameter"], s["MatchingPipeOd"], s["L"] });
      Assert.Equal(SupportType.eSupport, SupportHelper.GetSupportType(part));
      // A custom support creates nothing and sets the out part to null.
      Assert.Null(SupportHelper.CreateSupportEntity(Info("Custom", SupportType.eCustom), host.Db, out part));
      Assert.Null(part);
    }
  }

  [Fact]
  public void GetDataSet_IsTheScriptGroupTable()
  {
    DataTable t = PipeSupportType.GetDataSet().Tables["ScriptGroup"];
    Assert.Equal(2, t.Rows.Count);
    // Row 1 is the dummy-leg group; its third column is DBNull. A second GetDataSet call returns
    // the same table instance.
    Assert.Equal(new object[] { "CSGD001", "Dummy legs", DBNull.Value, "Dummy leg" }, t.Rows[1].ItemArray);
    Assert.Same(t, PipeSupportType.GetDataSet().Tables["ScriptGroup"]);
  }

  [Fact]
  public void GetDistance_WritesTheDistanceAndKeepsTheValueWhenCancelled()
  {
    using (Host host = new Host())
    {
      ParameterInfo pi = new ParameterInfo { Name = "L", Value = "7" };
      // From base point (1,1,0) the pick (4,5,0) is sqrt(3² + 4²) = 5 away, so the value becomes
      // "5".
      Assert.Contains("Height: ", host.Answer(() => PipeSupportUtils.GetDistance(pi, "Height: ", new Point3d(1, 1, 0)), "4,5,0"));
      Assert.Equal("5", pi.Value);
      // Cancelling with ^C at the default "Specify distance" prompt leaves the value as it was.
      Assert.Contains("Specify distance", host.Answer(() => PipeSupportUtils.GetDistance(pi), "^C"));
      Assert.Equal("5", pi.Value);
    }
  }

  [Fact]
  public void SupportInfo_OrdersAndEqualsByScriptNameIgnoringCase()
  {
    Assert.True(Info("csga", SupportType.eSupport).CompareTo(Info("CSGB", SupportType.eSupport)) < 0);
    // Equality ignores both case and support type and compares only the script name.
    Assert.Equal(Info("csgb", SupportType.eSupport), Info("CSGB", SupportType.eCustom));
    Assert.NotEqual(Info("csgb", SupportType.eSupport), Info("CSGC", SupportType.eSupport));
  }
}
