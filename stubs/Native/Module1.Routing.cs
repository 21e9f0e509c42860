// Stand-in for the accessors of Plant 3D's native routing objects (auto route, bent pipe, branch,
// connector, elbow, pipe and reducer specs) that the routing wrappers call through Module1.
// Each reads or writes a field of the struct in NativeTypes.cs. Not Autodesk's code.
using System;

internal partial class Module1
{
  #region ports

  /// <summary>Copies other into the port block self (a fresh copy of its six doubles) and returns self.</summary>
  internal static unsafe AcPp3dPort* PortAssign(AcPp3dPort* self, AcPp3dPort* other)
  {
    delete(self->m_impl);
    self->m_impl = null;
    if (other != null && other->m_impl != null)
    {
      self->m_impl = (double*)@new(6 * sizeof(double));
      for (int i = 0; i < 6; i++) self->m_impl[i] = other->m_impl[i];
    }
    return self;
  }

  #endregion

  #region auto route
  internal static unsafe int AutoRoutePathCount(AcPp3dAutoRoute* p) => p->m_pathCount;
  internal static unsafe int AutoRouteCurrentPath(AcPp3dAutoRoute* p) => p->m_currentPath;
  internal static unsafe void AutoRouteSetCurrentPath(AcPp3dAutoRoute* p, int path) { p->m_currentPath = path; }
  internal static unsafe void AutoRoutePreview(AcPp3dAutoRoute* p) { p->m_previewing = true; }
  internal static unsafe void AutoRouteEndPreview(AcPp3dAutoRoute* p) { p->m_previewing = false; }
  #endregion

  #region bent pipe
  internal static unsafe bool BentPipeCopyParamsFrom(AcPp3dBentPipe* p, AcPp3dParametricPart* from)
  {
    if (from == null) return false;
    p->m_base.m_radius = from->m_radius;
    p->m_l1 = from->m_l1;
    p->m_l2 = from->m_l2;
    return true;
  }
  internal static unsafe double BentPipeRadius(AcPp3dBentPipe* p) => p->m_base.m_radius;
  internal static unsafe void BentPipeSetRadius(AcPp3dBentPipe* p, double v) { p->m_base.m_radius = v; }
  internal static unsafe double BentPipeL1(AcPp3dBentPipe* p) => p->m_l1;
  internal static unsafe void BentPipeSetL1(AcPp3dBentPipe* p, double v) { p->m_l1 = v; }
  internal static unsafe double BentPipeL2(AcPp3dBentPipe* p) => p->m_l2;
  internal static unsafe void BentPipeSetL2(AcPp3dBentPipe* p, double v) { p->m_l2 = v; }
  internal static unsafe char* BentPipePartSizeLongDesc(AcPp3dBentPipe* p) => p->m_partSizeLongDesc;
  internal static unsafe double BentPipeND(AcPp3dBentPipe* p) => p->m_nd;
  internal static unsafe bool BentPipeCheckMaxAngle(AcPp3dBentPipe* p) => p->m_checkMaxAngle;
  internal static unsafe void BentPipeSetCheckMaxAngle(AcPp3dBentPipe* p, bool v) { p->m_checkMaxAngle = v; }
  /// <summary>Bent pipes cache their size parameters per size; this stand-in keeps no cache.</summary>
  internal static void BentPipeClearSizeParamCache() { }
  #endregion

  #region branch
  internal static unsafe AcPp3dBranchPart.EPartType BranchPartType(AcPp3dBranchPart* p) => p->m_partType;
  internal static unsafe AcPp3dPort* BranchPartPort(AcPp3dBranchPart* p) => &p->m_partPort;
  internal static unsafe double BranchPartOuterDiameter(AcPp3dBranchPart* p) => p->m_partOuterDiameter;
  internal static unsafe int BranchPartBranchCount(AcPp3dBranchPart* p) => p->m_branchCount;
  internal static unsafe int BranchPartCurrentBranch(AcPp3dBranchPart* p) => p->m_currentBranch;
  internal static unsafe bool BranchPartSetCurrentBranch(AcPp3dBranchPart* p, int branch)
  {
    if (branch < 0 || branch >= p->m_branchCount) return false;
    p->m_currentBranch = branch;
    return true;
  }
  internal static unsafe bool BranchPartCanRotate(AcPp3dBranchPart* p) => p->m_canRotate;
  internal static unsafe AcPp3dPort* BranchPartBranchEndPort(AcPp3dBranchPart* p) => &p->m_branchEndPort;
  internal static unsafe AcPp3dPort* BranchPartBranchDynamicPort(AcPp3dBranchPart* p) => &p->m_branchDynamicPort;
  internal static unsafe AcPp3dBranchItem.EBranchType BranchPartBranchType(AcPp3dBranchPart* p) => p->m_branchType;
  #endregion

  #region connection mode
  /// <summary>AcPp3dAssetHelper::ConnectMode: whether assets may be connected with non-parallel ports.</summary>
  internal static bool s_canMoveUnparallel;
  internal static bool ConnectModeCanMoveUnparallel() => s_canMoveUnparallel;
  #endregion

  #region connector
  internal static unsafe double RoutePathSlopeTolerance(AcPp3dRoutePath* p) => p->m_slopeTolerance;
  internal static unsafe void RoutePathSetSlopeTolerance(AcPp3dRoutePath* p, double v) { p->m_slopeTolerance = v; }
  internal static unsafe double RoutePathOffsetTolerance(AcPp3dRoutePath* p) => p->m_offsetTolerance;
  internal static unsafe void RoutePathSetOffsetTolerance(AcPp3dRoutePath* p, double v) { p->m_offsetTolerance = v; }
  internal static unsafe bool RoutePathOverrideLastPort(AcPp3dRoutePath* p) => p->m_overrideLastPort;
  internal static unsafe void RoutePathClearOverrideLastPort(AcPp3dRoutePath* p) { p->m_overrideLastPort = false; }
  internal static unsafe char* JointSpec(AcPp3dJoint* p) => p->m_spec;
  internal static unsafe bool JointConnected(AcPp3dJoint* p) => p->m_connected;
  internal static unsafe char* JointName(AcPp3dJoint* p) => p->m_jointName;

  /// <summary>Whether the two ports meet: same position, opposite directions.</summary>
  internal static unsafe bool PortsConnected(AcPp3dPartSizeProperties* part1, AcPp3dPort* port1, AcPp3dPartSizeProperties* part2, AcPp3dPort* port2)
  {
    double* a = port1->m_impl, b = port2->m_impl;
    if (a == null || b == null) return false;
    for (int i = 0; i < 3; i++)
      if (Math.Abs(a[i] - b[i]) > 1e-6 || Math.Abs(a[i + 3] + b[i + 3]) > 1e-6) return false;
    return true;
  }
  #endregion

  #region elbow spec
  internal static unsafe double ElbowSpecAngle(AcPp3dElbowSpec* p) => p->m_angle;
  internal static unsafe double ElbowSpecOuterDiameter(AcPp3dElbowSpec* p) => p->m_outerDiameter;
  internal static unsafe AcPp3dPort* ElbowSpecStartPort(AcPp3dElbowSpec* p) => &p->m_startPort;
  internal static unsafe AcPp3dPort* ElbowSpecEndPort(AcPp3dElbowSpec* p) => &p->m_endPort;
  internal static unsafe double ElbowSpecRadius(AcPp3dElbowSpec* p) => p->m_radius;
  internal static unsafe bool ElbowSpecCanCutback(AcPp3dElbowSpec* p) => p->m_canCutback;
  internal static unsafe bool ElbowSpecAsymmetric(AcPp3dElbowSpec* p) => p->m_asymmetric;
  internal static unsafe AcPp3dPartSizeProperties* ElbowSpecPartSizeProperties(AcPp3dElbowSpec* p) => p->m_props;

  /// <summary>A new elbow of the spec's angle and radius.</summary>
  internal static unsafe AcPp3dElbowWrapper* ElbowSpecCreateElbow(AcPp3dElbowSpec* p)
  {
    AcPp3dElbowWrapper* e = (AcPp3dElbowWrapper*)@new((ulong)sizeof(AcPp3dElbowWrapper));
    e->m_props = p->m_props;
    e->m_angle = p->m_angle;
    e->m_radius = p->m_radius;
    e->m_asymmetric = p->m_asymmetric;
    return e;
  }

  /// <summary>A new cutback of the spec's elbow to angle; null when the elbow cannot be cut back or the angle exceeds it.</summary>
  internal static unsafe AcPp3dCutbackElbow* ElbowSpecCreateCutbackElbow(AcPp3dElbowSpec* p, double angle)
  {
    if (!p->m_canCutback || angle <= 0 || angle > p->m_angle) return null;
    AcPp3dCutbackElbow* e = (AcPp3dCutbackElbow*)@new((ulong)sizeof(AcPp3dCutbackElbow));
    e->m_props = p->m_props;
    e->m_angle = angle;
    e->m_outerDiameter = p->m_outerDiameter;
    e->m_radius = p->m_radius;
    return e;
  }
  #endregion

  #region pipe spec
  internal static unsafe double PipeSpecOuterDiameter(AcPp3dPipeSpec* p) => p->m_outerDiameter;
  internal static unsafe double PipeSpecStartOffset(AcPp3dPipeSpec* p) => p->m_startOffset;
  internal static unsafe double PipeSpecEndOffset(AcPp3dPipeSpec* p) => p->m_endOffset;
  internal static unsafe char* PipeSpecStartPortName(AcPp3dPipeSpec* p) => p->m_startPortName;
  internal static unsafe char* PipeSpecEndPortName(AcPp3dPipeSpec* p) => p->m_endPortName;
  internal static unsafe bool PipeSpecAsymmetric(AcPp3dPipeSpec* p) => p->m_asymmetric;
  internal static unsafe double PipeSpecMaxLength(AcPp3dPipeSpec* p) => p->m_maxLength;
  internal static unsafe double PipeSpecMinLength(AcPp3dPipeSpec* p) => p->m_minLength;
  internal static unsafe bool PipeSpecCanBend(AcPp3dPipeSpec* p) => p->m_canBend;

  /// <summary>A new pipe of the spec.</summary>
  internal static unsafe AcPp3dPipeWrapper* PipeSpecCreatePipe(AcPp3dPipeSpec* p)
  {
    AcPp3dPipeWrapper* w = (AcPp3dPipeWrapper*)@new((ulong)sizeof(AcPp3dPipeWrapper));
    w->m_props = p->m_props;
    w->m_asymmetric = p->m_asymmetric;
    w->m_maxLength = p->m_maxLength;
    w->m_minLength = p->m_minLength;
    return w;
  }

  /// <summary>A new bend of the spec's pipe by angle; null when the pipe cannot bend.</summary>
  internal static unsafe AcPp3dBentPipe* PipeSpecCreateBend(AcPp3dPipeSpec* p, double angle)
  {
    if (!p->m_canBend) return null;
    AcPp3dBentPipe* b = (AcPp3dBentPipe*)@new((ulong)sizeof(AcPp3dBentPipe));
    b->m_base.m_props = p->m_props;
    b->m_base.m_angle = angle;
    b->m_base.m_outerDiameter = p->m_outerDiameter;
    return b;
  }
  #endregion

  #region reducer
  internal static unsafe char* ReducerStartEndType(AcPp3dReducerPart* p) => p->m_startEndType;
  internal static unsafe char* ReducerEndEndType(AcPp3dReducerPart* p) => p->m_endEndType;
  internal static unsafe bool ReducerReversed(AcPp3dReducerPart* p) => p->m_reversed;
  internal static unsafe bool ReducerConcentric(AcPp3dReducerPart* p) => p->m_concentric;
  #endregion
}
