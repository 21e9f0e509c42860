/*
 * Drives the three connection-point commands through a Host, answering their prompts, and checks
 * the drawing afterwards. Inserting an ACP at a part's open port copies that port's position,
 * direction and properties in ACP terms, editing changes one ACP property, and routing from an ACP
 * adds a pipe whose far port carries Plant 3D terms. The refusal text for each wrong pick is
 * checked too, along with ACP2P3DMapping's translation of names and values both ways.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.P3D2ACP;
using Autodesk.ProcessPower.PnP3dObjects;
using Xunit;

public class ConnectorTests
{
  const string Insert = "PLANTINSERTAUTODESKCONNECTIONPOINT", Edit = "PLANTEDITAUTODESKCONNECTIONPOINT", Route = "PLANTROUTEPIPEFROMACP";

  /// <summary>
  /// S1 has no Connected entry, so it stays open; S2 counts as connected only when a value is
  /// given, as the insert-refusal test does with "9".
  /// </summary>
  static PlantPortPart Pipe(Host host, string s2Connected = "") => host.Add<PlantPortPart>("PnPClassName=Pipe",
    "S1.Position=0,0,0", "S1.Direction=-1,0,0", "S1.NominalDiameter=4", "S1.EndType=FL", "S1.Facing=RF",
    "S2.Position=100,0,0", "S2.Direction=1,0,0", "S2.EndType=BV", "S2.Connected=" + s2Connected);

  static AdskConnectionPoint Acp(Host host) => host.Add<AdskConnectionPoint>("Position=0,0,0", "Direction=-1,0,0",
    "NominalSize=6", "ConnectionType=SocketWeld", "Facing=RF");

  static string Id(DBObject o) => o.ObjectId.ToString();

  /// <summary>
  /// Each "key=value" is split at '=' into a dictionary entry, so a repeated key throws and text
  /// after a second '=' is dropped.
  /// </summary>
  static Dictionary<string, string> Map(params string[] kv) => kv.ToDictionary(s => s.Split('=')[0], s => s.Split('=')[1]);

  [Fact]
  public void Insert_AddsAnAcpAtThePickedOpenPortWithItsMappedProperties()
  {
    using (Host host = new Host())
    {
      // The answers are the pipe's id and the port name S1; the ACP takes that port's position and
      // direction.
      host.Run(Insert, Id(Pipe(host)), "S1");
      AdskConnectionPoint acp = host.Db.OfType<AdskConnectionPoint>().Single();
      Assert.True(acp.Position.IsEqualTo(new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0)));
      Assert.True(acp.Direction.IsEqualTo(new Autodesk.AutoCAD.Geometry.Vector3d(-1, 0, 0)));
      // End type FL becomes Flanged, while size 4 and facing RF keep their values.
      Assert.Equal(Map("NominalSize=4", "ConnectionType=Flanged", "Facing=RF"), acp.Properties);
    }
  }

  [Fact]
  public void Insert_SaysSoForANonPartAndForAPartWithNoOpenPort()
  {
    using (Host host = new Host())
    {
      PlantPortPart pipe = Pipe(host, "9");
      Assert.Contains("not a Plant 3D part", host.Run(Insert, Id(host.Add<Entity>("Layer=0"))));
      // No port name is answered here; the single-ACP check below proves this run still inserts
      // one ACP at the pipe's open S1, since the other two picks add none.
      host.Run(Insert, Id(pipe));
      Assert.Contains("no open port", host.Run(Insert, Id(host.Add<PlantPortPart>("PnPClassName=Cap", "S1.Position=0,0,0", "S1.Connected=9"))));
      Assert.Single(host.Db.OfType<AdskConnectionPoint>());
    }
  }

  [Fact]
  public void Edit_ListsTheAcpPropertiesAndStoresTheNewValue()
  {
    using (Host host = new Host())
    {
      AdskConnectionPoint acp = Acp(host);
      // The listing printed before the prompts shows every current property, so NominalSize = 6
      // appears although only ConnectionType is changed.
      Assert.Contains("NominalSize = 6", host.Run(Edit, Id(acp), "ConnectionType", "Threaded"));
      Assert.Equal("Threaded", acp.Properties["ConnectionType"]);
    }
  }

  [Fact]
  public void Edit_SaysSoForANonAcpAndForAnUnknownPropertyName()
  {
    using (Host host = new Host())
    {
      AdskConnectionPoint acp = Acp(host);
      Assert.Contains("not an Autodesk connection point", host.Run(Edit, Id(Pipe(host))));
      // The unknown name is refused, and the next line shows all three properties keep their
      // original values.
      Assert.Contains("no property Colour", host.Run(Edit, Id(acp), "Colour", "Red"));
      Assert.Equal(Map("NominalSize=6", "ConnectionType=SocketWeld", "Facing=RF"), acp.Properties);
    }
  }

  [Fact]
  public void Route_AddsAPipeFromTheAcpWithPlant3dPropertiesAndErasesTheTemporaryCap()
  {
    using (Host host = new Host())
    {
      // The ACP at the origin becomes the pipe's first port and the answer -50,0,0 its end point.
      host.Run(Route, Id(Acp(host)), "-50,0,0");
      List<PartPort> ports = host.Db.OfType<PlantPortPart>().Single().GetPorts();
      Assert.True(ports[0].Position.IsEqualTo(new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0)));
      Assert.True(ports[1].Position.IsEqualTo(new Autodesk.AutoCAD.Geometry.Point3d(-50, 0, 0)));
      // Size 6 becomes NominalDiameter 6, SocketWeld becomes end type SW, and facing RF stays.
      Assert.Equal(Map("NominalDiameter=6", "EndType=SW", "Facing=RF"), ports[1].Properties);
      // The ACPContinueCap block definition stays in the drawing, the single-part check above
      // shows only the pipe remains as a port part, and routing mode is off once the command
      // returns.
      Assert.NotNull(host.Db.FindBlock("ACPContinueCap"));
      Assert.False(PipeRouting.IsActive);
    }
  }

  [Fact]
  public void Route_SaysSoForANonAcp()
  {
    using (Host host = new Host())
    {
      // A pipe is refused as a routing start, and no second port part is added.
      Assert.Contains("not an Autodesk connection point", host.Run(Route, Id(Pipe(host)), "-50,0,0"));
      Assert.Single(host.Db.OfType<PlantPortPart>());
    }
  }

  [Fact]
  public void Mapping_MapsNamesAndValuesBothWaysAndKeepsAnUnmappedName()
  {
    using (new Host())
    {
      ACP2P3DMapping m = new ACP2P3DMapping();
      // GetACPPropValue turns a Plant 3D name into the ACP name and GetP3DPropValue does the
      // reverse; Facing has no mapping, so it comes back as given.
      Assert.Equal("NominalSize", m.GetACPPropValue("NominalDiameter"));
      Assert.Equal("EndType", m.GetP3DPropValue("ConnectionType"));
      Assert.Equal("Facing", m.GetACPPropValue("Facing"));
      Assert.Equal("Facing", m.GetP3DPropValue("Facing"));
      // The value is looked up through the mapped property in the given dictionary: ACP Threaded
      // becomes THD, and Plant 3D BV becomes ButtWeld.
      Assert.Equal("THD", m.GetP3DValue("EndType", Map("ConnectionType=Threaded")));
      Assert.Equal("ButtWeld", m.GetACPValue("ConnectionType", Map("EndType=BV")));
    }
  }
}
