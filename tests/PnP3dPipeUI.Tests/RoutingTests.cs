/*
 * Tests the routing align-matrix helper and the managed wrappers over native pipe, elbow, branch,
 * joint, reducer and auto-route structs. Each native struct is allocated with Module1.@new, filled
 * by struct assignment and passed to its wrapper as an IntPtr. Getters are checked against the
 * values written; setters are checked by reading the native fields back through the pointer. Tests
 * that append entities run inside a Host, so the appended objects can be opened and their
 * LineGroupId and other properties read.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PnP3dPipeRouting;
using Xunit;

public unsafe class RoutingTests
{
  static Port P(double x, double y, double z, double dx, double dy, double dz) => new Port(new Point3d(x, y, z), new Vector3d(dx, dy, dz));
  static void Near(Point3d expected, Point3d actual) => Assert.True(expected.IsEqualTo(actual), actual.ToString());
  static void Near(Vector3d expected, Vector3d actual) => Assert.True(expected.IsEqualTo(actual), actual.ToString());

  /// <summary>
  /// Allocates sizeof(T) bytes. The tests then assign a whole struct into them, so any field left
  /// out of the initializer is zero, false or null.
  /// </summary>
  static T* New<T>() where T : unmanaged => (T*)Module1.@new((ulong)sizeof(T));
  static AcPp3dPort NativePort(params double[] v)
  {
    double* d = (double*)Module1.@new(48);
    for (int i = 0; i < 6; i++) d[i] = v[i];
    return new AcPp3dPort { m_impl = d };
  }
  static AcPp3dPartSizeProperties* Props(PartSizeProperties p) => (AcPp3dPartSizeProperties*)p.UnmanagedObject;

  [Fact]
  public void AlignMatrix_PutsPortOnAttachPortWithReferenceOnItsSide()
  {
    Port port = P(0, 0, 0, 1, 0, 0), reference = P(5, 2, 0, 1, 0, 0);
    Port attach = P(10, 10, 10, 0, 0, 1), toReference = P(10, 13, 5, 0, 0, 1);
    // The port at the origin points along +x and the attach port at (10,10,10) along +z. The
    // reference sits 2 to the side of the port axis (+y), and toReference sits 3 to the side of
    // the attach axis (+y).
    Matrix3d m = RoutingHelper.CalculateAlignMatrix(port, reference, attach, toReference);
    // The port lands on the attach point, and its direction turns to -z, facing the attach port.
    Near(new Point3d(10, 10, 10), port.Position.TransformBy(m));
    Near(new Vector3d(0, 0, -1), port.Direction.TransformBy(m));
    // normals lined up: the reference lands on the side of toReference, so the half turn is not kept
    Near(new Point3d(10, 12, 5), reference.Position.TransformBy(m));
    // a reference on the port's axis gives no side: any perpendicular, the reference stays on the axis
    m = RoutingHelper.CalculateAlignMatrix(port, P(3, 0, 0, 1, 0, 0), attach, toReference);
    // The point 3 along the port axis goes 3 along -z from (10,10,10), to (10,10,7).
    Near(new Point3d(10, 10, 7), new Point3d(3, 0, 0).TransformBy(m));
  }

  [Fact]
  public void AlignMatrix_WithoutReferencePorts_MatchesPositionAndOpposesDirection()
  {
    // The port direction (0,2,0) has length 2, yet the matrix still maps its unit direction onto
    // the reverse of the attach direction.
    Matrix3d m = RoutingHelper.CalculateAlignMatrix(P(1, 2, 3, 0, 2, 0), null, P(-4, 0, 1, 1, 0, 0), null);
    Near(new Point3d(-4, 0, 1), new Point3d(1, 2, 3).TransformBy(m));
    Near(new Vector3d(-1, 0, 0), new Vector3d(0, 1, 0).TransformBy(m));
    // A vector perpendicular to the port direction keeps length 1, so the matrix does not scale.
    Assert.Equal(1, new Vector3d(0, 0, 1).TransformBy(m).Length, 9);
  }

  [Fact]
  public void PipePart_ReadsSpecAndCreatesPipeAndBendThatAppends()
  {
    using (Host host = new Host())
    {
      PartSizeProperties props = new PartSizeProperties { Name = "Pipe 2in" };
      AcPp3dPipeSpec* s = New<AcPp3dPipeSpec>();
      *s = new AcPp3dPipeSpec { m_outerDiameter = 60.3, m_maxLength = 6000, m_startPortName = Module1.NewWideString("S1"), m_canBend = true, m_props = Props(props) };
      PipePart part = new PipePart(new IntPtr(s), false);
      Assert.Equal(60.3, part.OuterDiameter);
      Assert.Equal("S1", part.StartPortName);
      Assert.True(part.CanBend);
      Assert.Equal(6000, part.CreatePipe().MaxLength);
      // The bend takes its outer diameter from the spec's 60.3; Append(4) then stores "4" as the
      // new object's LineGroupId.
      BentPipe bend = part.CreateBend(30);
      bend.Radius = 150;
      Assert.Equal(30, bend.Angle);
      Assert.Equal(60.3, bend.OuterDiameter);
      ObjectId id = bend.Append(4);
      Assert.Equal("4", id.GetObject()["LineGroupId"]);
    }
  }

  [Fact]
  public void ElbowPart_ReadsSpecAndCreatesElbowAndCutbackThatAppends()
  {
    using (Host host = new Host())
    {
      PartSizeProperties props = new PartSizeProperties { Name = "Elbow 90" };
      AcPp3dElbowSpec* s = New<AcPp3dElbowSpec>();
      *s = new AcPp3dElbowSpec { m_angle = 90, m_outerDiameter = 60.3, m_radius = 76, m_canCutback = true, m_props = Props(props),
        m_startPort = NativePort(0, 0, 0, -1, 0, 0), m_endPort = NativePort(76, 76, 0, 0, 1, 0) };
      ElbowPart part = new ElbowPart(new IntPtr(s), false);
      Near(new Point3d(76, 76, 0), part.EndPort.Position);
      Near(new Vector3d(-1, 0, 0), part.StartPort.Direction);
      Assert.Same(props, part.PartSizeProperties);
      Assert.Same(props, part.CreateElbow().PartSizeProperties);
      CutbackElbow cutback = part.CreateCutbackElbow(45);
      Assert.Equal(45, cutback.Angle);
      cutback.PartSizeProperties = props;
      DBObject appended = cutback.Append(7).GetObject();
      Assert.Equal("7", appended["LineGroupId"]);
      // The appended cutback takes PartFamilyLongDesc from the PartSizeProperties name "Elbow 90".
      Assert.Equal("Elbow 90", appended["PartFamilyLongDesc"]);
    }
  }

  [Fact]
  public void CreatePipe_ReadsBackThePartSizeItHolds()
  {
    using (Host host = new Host())
    {
      PartSizeProperties props = new PartSizeProperties(), other = new PartSizeProperties();
      AcPp3dPipeSpec* s = New<AcPp3dPipeSpec>();
      *s = new AcPp3dPipeSpec { m_props = Props(props) };
      PipeWrapper pipe = new PipePart(new IntPtr(s), false).CreatePipe();
      Assert.Same(props, pipe.PartSizeProperties);
      pipe.PartSizeProperties = other;
      Assert.Same(other, pipe.PartSizeProperties);
    }
  }

  [Fact]
  public void Append_WithoutNativeElbow_ThrowsUnableToAppend()
  {
    using (Host host = new Host())
    {
      // This elbow spec sets only the angle and the cutback flag, and the pipe spec is used as
      // allocated; both Append calls are expected to throw UnableToAppendException.
      AcPp3dElbowSpec* s = New<AcPp3dElbowSpec>();
      *s = new AcPp3dElbowSpec { m_angle = 90, m_canCutback = true };
      Assert.Throws<UnableToAppendException>(() => new ElbowPart(new IntPtr(s), false).CreateCutbackElbow(120).Append(1));
      AcPp3dPipeSpec* p = New<AcPp3dPipeSpec>();
      Assert.Throws<UnableToAppendException>(() => new PipePart(new IntPtr(p), false).CreateBend(30).Append(1));
    }
  }

  [Fact]
  public void Branch_MapsTypesAndPortsAndRefusesBranchOutOfRange()
  {
    AcPp3dBranchPart* b = New<AcPp3dBranchPart>();
    *b = new AcPp3dBranchPart { m_partType = AcPp3dBranchPart.EPartType.ePartTee, m_branchType = AcPp3dBranchItem.EBranchType.eBranchOlet,
      m_branchEndPort = NativePort(0, 5, 0, 0, 1, 0), m_branchCount = 2 };
    BranchWrapper w = new BranchWrapper(new IntPtr(b), false);
    Assert.Equal(BranchWrapper.EPartType.ePartTee, w.PartType);
    Assert.Equal(BranchWrapper.EBranchType.eBranchOlet, w.BranchType);
    Near(new Point3d(0, 5, 0), w.BranchEndPort.Position);
    Assert.True(w.BranchDynamicPort.IsNull);
    // With m_branchCount 2 the valid indexes are 0 and 1. Setting 2 throws exactly
    // System.Exception and leaves CurrentBranch at 1.
    w.CurrentBranch = 1;
    Assert.Equal(1, w.CurrentBranch);
    Assert.Throws<Exception>(() => w.CurrentBranch = 2);
    Assert.Equal(1, w.CurrentBranch);
  }

  [Fact]
  public void ConnectorReducerAndAutoRoute_ReadAndWriteTheirNativeObjects()
  {
    AcPp3dJoint* j = New<AcPp3dJoint>();
    *j = new AcPp3dJoint { m_spec = Module1.NewWideString("CS300"), m_jointName = Module1.NewWideString("Weld") };
    j->m_base.m_overrideLastPort = true;
    // The SlopeTolerance initializer writes through to the joint's m_base.m_slopeTolerance;
    // ClearOverrideLastPort resets the flag set on the line above.
    ConnectorWrapper c = new ConnectorWrapper(new IntPtr(j), false) { SlopeTolerance = 0.5 };
    Assert.Equal(0.5, j->m_base.m_slopeTolerance);
    Assert.Equal("CS300", c.Spec);
    Assert.Equal("Weld", c.JointName);
    c.ClearOverrideLastPort();
    Assert.False(c.GetOverrideLastPort());
    PartSizeProperties part = new PartSizeProperties();
    // Ports at the same point with opposite directions connect; at the same point with the same
    // direction they do not.
    Assert.True(ConnectorWrapper.HasConnection(part, P(1, 2, 3, 0, 0, 1), part, P(1, 2, 3, 0, 0, -1)));
    Assert.False(ConnectorWrapper.HasConnection(part, P(1, 2, 3, 0, 0, 1), part, P(1, 2, 3, 0, 0, 1)));

    AcPp3dReducerPart* r = New<AcPp3dReducerPart>();
    *r = new AcPp3dReducerPart { m_startEndType = Module1.NewWideString("BV"), m_endEndType = Module1.NewWideString("FL"), m_concentric = true };
    ReducerWrapper reducer = new ReducerWrapper(new IntPtr(r), false);
    Assert.Equal("FL", reducer.EndEndType);
    // Reversed was left at its zero default in the struct.
    Assert.True(reducer.Concentric && !reducer.Reversed);

    AcPp3dAutoRoute* a = New<AcPp3dAutoRoute>();
    a->m_pathCount = 3;
    // PathCount reads m_pathCount, and the CurrentPath initializer writes m_currentPath directly.
    AutoRoute route = new AutoRoute(new IntPtr(a), false) { CurrentPath = 2 };
    Assert.Equal(3, route.PathCount);
    Assert.Equal(2, a->m_currentPath);
  }
}
