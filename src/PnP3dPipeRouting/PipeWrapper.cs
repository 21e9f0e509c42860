/*
 * Managed wrappers over native pipe-routing objects. Each class casts the pointer it wraps to its
 * own native type in GetImpObj and forwards its properties and methods to the matching static
 * bridge functions. PipeWrapper adds length settings and point operations to Pipe. ElbowWrapper
 * keeps its part-size properties in managed memory and leaves angle and radius to subclasses.
 * CutbackElbow appends through a separate elbow, and ParametricPart exposes only its native
 * pointer.
 */
using System;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeRouting
{
  #region
  /// <summary>
  /// The WrapperAttribute names the native class that this managed type stands for.
  /// </summary>
  [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPp3dPipeWrapper")]
  public class PipeWrapper : Pipe
  {
    #region
    /// <summary>
    /// Every native call in this class goes through this cast of the wrapped pointer.
    /// </summary>
    internal unsafe AcPp3dPipeWrapper* GetImpObj()
    {
      void* impObj = UnmanagedObject.ToPointer();
      return( (AcPp3dPipeWrapper*)impObj );
    }
    protected internal PipeWrapper(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
    {
      // The created-port and created-id fields start null, and their getters return null unless a
      // derived class assigns them.
      m_FirstPort = null;
      m_LastPort = null;
      m_CreatedIds = null;
    }
		#endregion

    #region
    // Overrides
    override public unsafe PartSizeProperties PartSizeProperties
    {
      set
      {
        AcPp3dPartSizeProperties* pPartSize;
        // Setter only: the value's own native pointer is passed on, so value must wrap a live
        // native PartSizeProperties.
        void* impProps = value.UnmanagedObject.ToPointer();
        pPartSize = (AcPp3dPartSizeProperties*)impProps;
        AcPp3dPipeWrapperMgd.SetPartSizeProperties(GetImpObj(), pPartSize);
      }
    }
    virtual public unsafe bool Asymmetric
    {
      set
      {
        AcPp3dPipeWrapperMgd.SetAsymmetric(GetImpObj(), value);
      }
      get
      {
        return (AcPp3dPipeWrapperMgd.GetAsymmetric(GetImpObj()));
      }
    }
    virtual public unsafe double MaxLength
    {
      get
      {
        return( AcPp3dPipeWrapperMgd.GetMaxLength(GetImpObj()) );
      }
    }
    virtual public unsafe double MinLength
    {
      get
      {
        return( AcPp3dPipeWrapperMgd.GetMinLength(GetImpObj()) );
      }
    }
    /// <summary>
    /// StartLength, UseStartLength, EndLength and UseEndLength are setter-only, so the values can't
    /// be read back through this class.
    /// </summary>
    virtual public unsafe double StartLength
    {
      set
      {
        AcPp3dPipeWrapperMgd.SetStartLength(GetImpObj(), value);
      }
    }
    virtual public unsafe bool UseStartLength
    {
      set
      {
        AcPp3dPipeWrapperMgd.SetUseStartLength(GetImpObj(), value);
      }
    }
    virtual public unsafe double EndLength
    {
      set
      {
        AcPp3dPipeWrapperMgd.SetEndLength(GetImpObj(), value);
      }
    }
    virtual public unsafe bool UseEndLength
    {
      set
      {
        AcPp3dPipeWrapperMgd.SetUseEndLength(GetImpObj(), value);
      }
    }
    virtual public unsafe bool KeepExactLength
    {
      set
      {
        AcPp3dPipeWrapperMgd.SetKeepExactLength(GetImpObj(), value);
      }
      get
      {
        return( AcPp3dPipeWrapperMgd.GetKeepExactLength(GetImpObj()) );
      }
    }
    public unsafe void ClearPoints()
    {
      AcPp3dPipeWrapperMgd.ClearPoints(GetImpObj());
    }
    public unsafe void Reverse()
    {
      AcPp3dPipeWrapperMgd.Reverse(GetImpObj());
    }
    public Pair FirstCreatedPort
    { 
      get
      { 
        return(m_FirstPort); 
      }
    }
    public Pair LastCreatedPort
    {
      get
      {
        return (m_LastPort);
      }
    }
    public ObjectId[] CreatedIds
    {
      get
      {
        return (m_CreatedIds);
      }
    }
    #endregion
    #region
    protected Pair m_FirstPort;
    protected Pair m_LastPort;
    protected ObjectId[] m_CreatedIds;
    #endregion
  }
  #endregion

  #region
  [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPp3dElbowWrapper")]
  public class ElbowWrapper : PipeInlineAsset
  {
    #region
    internal unsafe AcPp3dElbowWrapper* GetImpObj()
    {
      void* impObj = UnmanagedObject.ToPointer();
      return( (AcPp3dElbowWrapper*)impObj );
    }
    protected internal ElbowWrapper(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
    {
      // Unlike PipeWrapper, the elbow keeps its part-size properties in this managed field and
      // doesn't pass them to native code.
      m_Props = null;
    }
    #endregion
    #region
    // Overrides
    override public PartSizeProperties PartSizeProperties
    {
      get
      {
        return( m_Props );
      }
      set
      {
        m_Props = value;
      }
    }
    /// <summary>
    /// Angle and Radius always throw here, so a subclass has to override any accessor it supports.
    /// </summary>
    virtual public double Angle
    {
      get
      {
        throw( new System.Exception() );
      }
      set
      {
        throw( new System.Exception() );
      }
    }
    virtual public double Radius
    {
      get
      {
        throw( new System.Exception() );
      }
      set
      {
        throw( new System.Exception() );
      }
    }
    virtual public unsafe bool Asymmetric
    {
      set
      {
        AcPp3dElbowWrapperMgd.SetAsymmetric(GetImpObj(), value);
      }
      get
      {
        return (AcPp3dElbowWrapperMgd.GetAsymmetric(GetImpObj()));
      }
    }
    public unsafe void Reverse()
    {
      AcPp3dElbowWrapperMgd.Reverse(GetImpObj());
    }
    #endregion
    #region
    // Data
    protected PartSizeProperties m_Props;
    #endregion
  }
  #endregion

  #region
  [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPp3dCutbackElbow")]
  public partial class CutbackElbow : ElbowWrapper
  {
    #region
    /// <summary>
    /// Hides the base GetImpObj so that calls in this class use the cutback elbow's own native
    /// type.
    /// </summary>
    internal unsafe AcPp3dCutbackElbow* GetImpObj()
    {
      void* impObj = UnmanagedObject.ToPointer();
      return ((AcPp3dCutbackElbow*)impObj);
    }
    protected internal CutbackElbow(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete)
    {
    }
    #endregion
    #region
    // Overrides
    override public unsafe double Angle
    {
      get
      {
        return(AcPp3dCutbackElbowMgd.GetAngle(GetImpObj()));
      }
    }
    virtual public unsafe double OuterDiameter
    {
      get
      {
        return(AcPp3dCutbackElbowMgd.GetOuterDiameter(GetImpObj()));
      }
    }

    /// <summary>
    /// Append creates a separate elbow with CreateElbow, appends that elbow to the line group and
    /// returns its id; a null elbow raises UnableToAppendException.
    /// </summary>
    public override ObjectId Append(int lineGroupId)
    {
      ElbowWrapper obj = CreateElbow();
      if (null == obj)
      {
        throw (new UnableToAppendException());
      }

      return obj.Append(lineGroupId);
    }

    #endregion
  }
  #endregion

  #region
  /// <summary>
  /// Exposes only the typed native pointer; autoDelete goes to DisposableWrapper unchanged.
  /// </summary>
  [Autodesk.AutoCAD.Runtime.WrapperAttribute("AcPp3dParametricPart")]
  public class ParametricPart : DisposableWrapper
  {
    #region
    internal unsafe AcPp3dParametricPart* GetImpObj()
    {
      void* impObj = UnmanagedObject.ToPointer();
      return ((AcPp3dParametricPart*)impObj);
    }
    protected internal ParametricPart(IntPtr unmanagedPointer, bool autoDelete)
      : base(unmanagedPointer, autoDelete)
    {
    }
    #endregion
  }
  #endregion
}
