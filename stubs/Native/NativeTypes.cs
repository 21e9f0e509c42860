// Stand-in for the native (C++) types of the module's C++ half and of ObjectARX / the STL that the
// C# code handles through pointers. Plain structs; where the C# code or the native stand-in reads
// a field, the struct has it. Not Autodesk's layouts.
using System;

// ---- ObjectARX / AutoCAD ----
public struct AcDbObjectId { public long m_stub; }
/// <summary>ACHAR string: wide buffer and length (16 bytes).</summary>
public unsafe struct AcString { public char* m_buffer; public long m_length; }
/// <summary>
/// The real AcRxClass is a class object with a parent class, DXF name and more, reached through
/// methods; here it is one pointer to a wide name, which the stub's class descriptors fill in.
/// </summary>
public struct AcRxClass { public IntPtr m_name; }
public struct AcDbObject { public long m_handle; }
public struct AcDbEntity { public AcDbObject m_base; }
public struct AcDbDatabase { public IntPtr m_peer; }
public struct AcDbBlockTable { public AcDbObject m_base; }
public struct AcDbBlockTableRecord { public AcDbObject m_base; }
public struct AcDbDimData { public IntPtr m_impl; }
public struct AcDbFullSubentPath { public long m_objectId; }
/// <summary>
/// ObjectARX's AcArray also keeps a physical length and a grow length beside the pointer and the
/// logical length; this stub has only the pointer and one length.
/// </summary>
public unsafe struct AcDbObjectIdArray { public AcDbObjectId* m_ids; public int m_length; }
public struct AcCmTransparency { public int m_alpha; }
public struct AcGiDrawableTraits { public uint m_flags; }
public struct AcGiWorldDraw { public IntPtr m_impl; }
public struct AcGiViewportDraw { public IntPtr m_impl; }
public struct HMENU__ { public int m_unused; }
public unsafe struct WritableAcDbObject { public AcDbObject* m_object; }
public struct AQA_Value { public double m_value; }
public struct AQA_ParamValue { public AQA_Value m_base; }

public static class Acad
{
  public enum ErrorStatus { eOk = 0, eNullObjectId = 5, eWrongObjectType = 6, eKeyNotFound = 84, eWasErased = 86 }
}

public static class AcDb
{
  public enum OpenMode { kForRead = 0, kForWrite = 1, kForNotify = 2 }
}

public struct AcEdJig
{
  public enum DragStatus { Modeless = -17, Cancel = -4, Null = -1, Normal = 0, Other = 1 }
}

// ---- Plant 3D native ----
/// <summary>A port: one pointer to six doubles (position x,y,z, direction x,y,z), as the host's Port reads it.</summary>
public unsafe struct AcPp3dPort { public double* m_impl; }
public struct AcPp3dConnection { public AcPp3dPort m_port; }
public struct AcPp3dReconnectInfo { public long m_objectId; }
/// <summary>Part size properties: the GCHandle of the managed PartSizeProperties (see the host stand-in).</summary>
public struct AcPp3dPartSizeProperties { public IntPtr m_peer; }
public unsafe struct AcPp3dAutoRoute { public int m_pathCount; public int m_currentPath; public bool m_previewing; }
public unsafe struct AcPp3dParametricPart { public AcPp3dPartSizeProperties* m_props; public double m_radius; public double m_l1; public double m_l2; }
public unsafe struct AcPp3dPipeSpec
{
  public double m_outerDiameter, m_startOffset, m_endOffset, m_maxLength, m_minLength;
  public char* m_startPortName, m_endPortName;
  public bool m_asymmetric, m_canBend;
  public AcPp3dPartSizeProperties* m_props;
}
public unsafe struct AcPp3dPipeWrapper
{
  public AcPp3dPartSizeProperties* m_props;
  public bool m_asymmetric, m_useStartLength, m_useEndLength, m_keepExactLength, m_reversed;
  public double m_maxLength, m_minLength, m_startLength, m_endLength;
  public int m_pointCount;
}
public unsafe struct AcPp3dElbowWrapper
{
  public AcPp3dPartSizeProperties* m_props;
  public double m_angle, m_radius;
  public bool m_asymmetric, m_reversed;
}
public unsafe struct AcPp3dCutbackElbow
{
  public AcPp3dPartSizeProperties* m_props;
  public double m_angle, m_outerDiameter, m_radius;
}
/// <summary>A bent pipe is a cutback elbow (its first member) with bend data.</summary>
public unsafe struct AcPp3dBentPipe
{
  public AcPp3dCutbackElbow m_base;
  public double m_l1, m_l2, m_nd;
  public char* m_partSizeLongDesc;
  public bool m_checkMaxAngle;
}
public unsafe struct AcPp3dElbowSpec
{
  public double m_angle, m_outerDiameter, m_radius;
  public AcPp3dPort m_startPort, m_endPort;
  public bool m_canCutback, m_asymmetric;
  public AcPp3dPartSizeProperties* m_props;
}
public unsafe struct AcPp3dBranchPart
{
  public enum EPartType { ePartPipe = 0, ePartElbow, ePartElbowStraightSide, ePartTee, ePartEccReducer, ePartBlindFlange, ePartAsset }
  public EPartType m_partType;
  public AcPp3dBranchItem.EBranchType m_branchType;
  public AcPp3dPort m_partPort, m_branchEndPort, m_branchDynamicPort;
  public double m_partOuterDiameter;
  public int m_branchCount, m_currentBranch;
  public bool m_canRotate;
}
public struct AcPp3dBranchItem
{
  public enum EBranchType { eBranchAsset = 0, eBranchOlet, eBranchStubin, eBranchAssetOlet, eBranchNone }
}
public struct AcPp3dRoutePath { public double m_slopeTolerance, m_offsetTolerance; public bool m_overrideLastPort; }
/// <summary>A joint is a route path (its first member) with a spec and joint name.</summary>
public unsafe struct AcPp3dJoint { public AcPp3dRoutePath m_base; public char* m_spec, m_jointName; public bool m_connected; }
public unsafe struct AcPp3dReducerPart { public char* m_startEndType, m_endEndType; public bool m_reversed, m_concentric; }
public struct AcPp3dSpecPart { public long m_partId; }
public struct AcPp3dFittingAddCmd { public long m_state; }
public struct AcPp3dSupportAddCmd { public AcPp3dFittingAddCmd m_base; }
public struct AcPp3dCompassManagerStandardMode { public IntPtr m_impl; }
public struct AcPp3dCompassManagerAutoShow { public IntPtr m_impl; }
/// <summary>The native data links manager: the GCHandle of the managed DataLinksManager.</summary>
public struct AcPpDataLinksManager { public IntPtr m_peer; }
public struct AcPpDb3dPart { public AcDbObject m_base; }
public struct AcPpDb3dSupport { public AcDbObject m_base; }
public struct AcPpDb3dEquipment { public AcDbObject m_base; }
public struct AcPpDb3dNozzleSubPart { public AcDbObject m_base; }
public struct AcPpDb3dXData { public IntPtr m_data; }
public unsafe struct AcPp3dEquipmentNozzleMoveCmd
{
  public struct Dragger { public AcDbObject m_base; }
  public long m_equipmentId;
  public int m_portIndex;
  /// <summary>The focused parameter's value dragged last.</summary>
  public double m_value;
}

// ---- module-local holders (one pointer each) ----
public unsafe struct PortBufferHolder { public AcPp3dPort* m_ptr; }
public unsafe struct PortBuffer { public AcPp3dPort* m_ptr; }
public unsafe struct ConnectionBufferHolder { public AcPp3dConnection* m_ptr; }
public unsafe struct ConnectionBuffer { public AcPp3dConnection* m_ptr; }
public unsafe struct ObjectIdBuffer { public AcDbObjectId* m_ptr; }
public unsafe struct StringPointer { public AcString* m_ptr; }
public unsafe struct BoolBuffer { public bool* m_ptr; }
public unsafe struct DoubleBuffer { public double* m_ptr; }
public unsafe struct DimDataBuffer { public AcDbDimData** m_ptr; }
public unsafe struct ContainerHolder { public void* m_ptr; }
public unsafe struct ObjectIdBufferPointer { public ObjectIdBuffer* m_ptr; }
public unsafe struct SubentPathPointer { public AcDbFullSubentPath* m_ptr; }
public unsafe struct IntBuffer { public int* m_ptr; }
public unsafe struct ObjectHolder { public void* m_ptr; }
public unsafe struct ListHolder { public void* m_ptr; }
public unsafe struct RangeEntry { public void* m_ptr; }
public unsafe struct NozzleSubPartBuffer { public AcPpDb3dNozzleSubPart** m_ptr; }
public unsafe struct NodeHolder { public void* m_ptr; }
public unsafe struct ReconnectInfoPointer { public AcPp3dReconnectInfo* m_ptr; }
/// <summary>gcroot holders: a GCHandle at offset 0.</summary>
public unsafe struct EquipmentTypeRoot { public void* m_handle; }
public unsafe struct UpdateParameterRoot { public void* m_handle; }
public unsafe struct PartSizeRoot { public void* m_handle; }

/// <summary>A name buffer of 64 wide characters.</summary>
public unsafe struct NameBuffer { public fixed char m_text[64]; }

public static class std
{
  /// <summary>
  /// MSVC's std::wstring also stores a capacity and keeps short strings inside the object itself;
  /// this stub has only a heap pointer and a size, so its size and layout differ.
  /// </summary>
  public unsafe struct wstring { public char* m_ptr; public ulong m_size; }
  public unsafe struct bp { public void* m_ptr; }
  public unsafe struct fi { public void* m_ptr; }
  public unsafe struct fu { public void* m_ptr; }
  public unsafe struct gg { public void* m_ptr; }
  public unsafe struct gj { public void* m_ptr; }
  public unsafe struct gy { public void* m_ptr; }
  public unsafe struct gz { public void* m_ptr; }
  public unsafe struct ha { public void* m_ptr; }
  public unsafe struct hc { public void* m_ptr; }
  public unsafe struct hd { public void* m_ptr; }
  public unsafe struct he { public void* m_ptr; }
  public unsafe struct hf { public void* m_ptr; }
  public unsafe struct hh { public void* m_ptr; }
  public unsafe struct hk { public fixed byte m_node[64]; }
  public unsafe struct hl { public void* m_ptr; }
  public unsafe struct hx { public void* m_ptr; }
  public unsafe struct hy { public void* m_ptr; }
  public unsafe struct ia { public void* m_ptr; }
  public unsafe struct ib { public void* m_ptr; }
  public unsafe struct ie { public void* m_ptr; }
  public unsafe struct ig { public void* m_ptr; }
  public unsafe struct ii { public void* m_ptr; }
  public unsafe struct ij { public void* m_ptr; }
  public unsafe struct ik { public void* m_ptr; }
  public unsafe struct il { public void* m_ptr; }
  public unsafe struct im { public void* m_ptr; }
  public unsafe struct io { public void* m_ptr; }
  public unsafe struct iq { public void* m_ptr; }
  public unsafe struct ir { public void* m_ptr; }
  public unsafe struct iv { public void* m_ptr; }
  public unsafe struct iy { public AcString m_value; }
  public unsafe struct jc { public fixed byte m_node[48]; }
  public unsafe struct jf { public fixed byte m_node[96]; }
  public unsafe struct jg { public void* m_ptr; }
  public unsafe struct jp { public void* m_ptr; }
  public unsafe struct jq { public void* m_ptr; }
  public unsafe struct jr { public void* m_ptr; }
  public unsafe struct kb { public void* m_ptr; }
  public unsafe struct kf { public void* m_ptr; }
  public unsafe struct kg { public AcPpDb3dXData* m_ptr; }
  public struct _Container_base0 { }
  public unsafe struct _Container_base12 { public void* m_proxy; }
  /// <summary>
  /// MSVC's _Iterator_base12 holds a second pointer, to the next iterator, after the proxy; this
  /// stub has the proxy only.
  /// </summary>
  public unsafe struct _Iterator_base12 { public void* m_proxy; }
  public struct _Nonscalar_ptr_iterator_tag { }
}

namespace Autodesk.ProcessPower.PnP3dSpecUI.c.__l15
{
  /// <summary>A function-local helper of the native spec UI that owns a popup menu.</summary>
  public unsafe struct ShowMenuUtil { public HMENU__* m_menu; }
}
