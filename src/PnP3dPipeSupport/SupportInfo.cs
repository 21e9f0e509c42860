/*
 * Describes pipe support scripts and builds part data from them. A SupportInfo is identified by
 * its script name, ignoring case. InitParameterList fills the size, outside diameter, port count
 * and default parameters from the P3D content adapter, and MakePart turns these into
 * PartSizeProperties, so the call order matters. SupportHelper classifies an existing part by its
 * IsoSKey property or its name, and it builds a support entity from an info.
 */
using System;
using System.Collections.Specialized;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.AcPp3dObjectsUtils;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ACPUtils;
using Autodesk.ProcessPower.Plant3DProjectSupport;
using Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PnP3dPipeSupport
{
  #region
  /// <summary>
  /// Two infos are equal, ordered and hashed by script name with case ignored.
  /// </summary>
  public class SupportInfo : IComparable
  {
    #region
    // Constructor
    public SupportInfo()
    {
      m_ScriptName = null;
      m_ScriptDescription = null;
      m_GroupDescription = null;
      m_Type = SupportType.eSupport;
      m_IsoSKey = null;
      m_bCanRotate = true;
      m_bCanFlip = true;
      m_Parameters = null;
      m_OD = 0.0;
      m_PortQty = 0;
    }
    #endregion
    #region
    // IComparable member
    public virtual int CompareTo(object obj)
    {
      // A null or non-SupportInfo argument makes this instance sort before it.
      SupportInfo r2 = obj as SupportInfo;
      if (r2 == null)
        return( -1 );

      string sName2 = r2.m_ScriptName;

      // String.Compare puts a null name before any other name, and two null names compare equal.
      return( String.Compare( m_ScriptName, sName2, true ));
    }
    // object member
    public override bool Equals(object obj)
    {
      SupportInfo r2 = obj as SupportInfo;
      if (r2 == null)
        return( false );

      string sName2 = r2.m_ScriptName;
      return( 0 == String.Compare( m_ScriptName, sName2, true ));
    }
    // object member
    public override int GetHashCode()
    {
      // Uses the same current-culture, case-insensitive rule as Equals, so equal names give equal
      // hashes; a null name hashes to 0.
      return( (null == m_ScriptName ) ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode( m_ScriptName ));
    }
    #endregion
    #region
    public string ScriptName
    {
      set
      {
        m_ScriptName = value;
      }
      get
      {
        return( m_ScriptName );
      }
    }
    public string ScriptDescription
    {
      set
      {
        m_ScriptDescription = value;
      }
      get
      {
        return( m_ScriptDescription );
      }
    }
    public string GroupDescription
    {
      set
      {
        m_GroupDescription = value;
      }
      get
      {
        return( m_GroupDescription );
      }
    }
    public SupportType Type
    {
      set
      {
        m_Type = value;
      }
      get
      {
        return( m_Type );
      }
    }
    public string IsoSKey
    {
      set
      {
        m_IsoSKey = value;
      }
      get
      {
        return( m_IsoSKey );
      }
    }
    public bool CanRotate
    {
      set
      {
        m_bCanRotate = value;
      }
      get
      {
        return( m_bCanRotate );
      }
    }
    public bool CanFlip
    {
      set
      {
        m_bCanFlip = value;
      }
      get
      {
        return( m_bCanFlip );
      }
    }
    #endregion
    #region
    public void InitParameterList( NominalDiameter nd )
    {
      // Parameters are cleared first, so if any lookup below fails they stay null, and a
      // non-custom type keeps its earlier port count.
      m_Parameters = null;
      m_ND = nd;

      Units unit = (Units)ProjectUnits.CurrentLinearUnit;
      // The matching pipe outside diameter is looked up for the nominal size in the project's
      // current linear unit.
      m_OD = PnP3dACPAdapter.FindMatchingPipeOD( m_ND, unit );

      if( m_Type == SupportType.eCustom )
      {
        // A custom support gets one port and no parameter list.
        m_PortQty = 1;
      }
      else
      {
        PnP3dContentManager cm = PnP3dContentManager.getContentManager();
        if( null != cm )  
        {
          // The P3D-domain adapter supplies the script metadata; a null manager, adapter or script
          // leaves the parameters null.
          PnP3dACPAdapter adapter = cm.findAdapterByContentDomain( "P3D" ) as PnP3dACPAdapter;
          if( null != adapter )
          {
            PnP3dACPScript info = adapter.getMetaData( m_ScriptName );
            if( null != info )
            {
              m_PortQty = info.ConnPortNum;

              StringCollection names = new StringCollection();
              StringCollection types = new StringCollection();
              // Names and types are filled in parallel, so index i in each refers to the same
              // parameter.
              PnP3dACPAdapter.GetScriptDefaultParameters(info, unit, m_OD, names, types);
              m_Parameters = new ParameterList();
              for( int i = 0; i < names.Count; i++ )
              {
                string units;
                ParameterInfo pi;
                units = "";
                // Each parameter uses its name for both of the first two fields, with empty units.
                pi = new ParameterInfo(names[i], names[i], "s", "", types[i], units, units); 
                m_Parameters.Add(pi);
              }
            }
          }
        }
      }
    }

    public NominalDiameter ND
    {
      get
      {
        return( m_ND );
      }
    }
    public double OuterDiameter
    {
      get
      {
        return( m_OD );
      }
    }
    public int PortCount
    {
      set
      {
        m_PortQty = value;
      }
      get
      {
        return( m_PortQty );
      }
    }
    public ParameterList Parameters
    {
      get
      {
        return( m_Parameters );
      }
    }
    public PartSizeProperties MakePart()
    {
      // Reads m_ND, so InitParameterList must run first. Example: a script with two parameters
      // yields name, domain P3D, four fixed properties and two parameter values.
      PartSizeProperties props = new PartSizeProperties();
      props.Name = m_ScriptName;
      props.Domain = "P3D";
      props.SetPropValue( "NominalDiameter", m_ND.Value );
      props.SetPropValue( "NominalUnit", m_ND.Units );
      props.SetPropValue( "MatchingPipeOd", m_OD );
      props.SetPropValue( "PortCount", m_PortQty );
      if( null != m_Parameters )
      {
        foreach( ParameterInfo pi in m_Parameters )
        {
          props.SetPropValue( pi.Name, pi.Value );
        }
      }
      return( props );
    }

    #endregion

    #region
    protected string m_ScriptName;
    protected string m_ScriptDescription;
    protected string m_GroupDescription;
    protected SupportType m_Type;
    protected string m_IsoSKey;
    protected bool m_bCanRotate;
    protected bool m_bCanFlip;
    protected ParameterList m_Parameters;
    protected NominalDiameter m_ND;
    protected double m_OD;
    protected int m_PortQty;
    #endregion
  }
  #endregion

  public partial class SupportHelper 
  {
    #region

    static public unsafe SupportType GetSupportType(PartSizeProperties supportPart )
    {
      string name = supportPart.Name;

      // try to get value from user defined property
      object val = supportPart.PropValue( new string( pnp3dsupportUIGlobals.get_partpropertyname_IsoSKey() ) );
      // The IsoSKey property wins when it holds one of six words, compared with case ignored; any
      // other text falls through to the name rules.
      if( null != val )
      {
        string v = val.ToString();
        if (!String.IsNullOrEmpty( v ))
        {
          if( 0 == String.Compare( v, "Support", true ))
          {
            return( SupportType.eSupport );
          }
          else if( 0 == String.Compare( v, "DummyLeg", true ))
          {
            return( SupportType.eDummyLeg );
          }
          else if( 0 == String.Compare( v, "TrapezeBar", true ))
          {
            return( SupportType.eTrapezeBar );
          }
          else if( 0 == String.Compare( v, "VerticalSupport", true ))
          {
            return( SupportType.eVerticalSupport );
          }
          else if( 0 == String.Compare( v, "BaseSupport", true ))
          {
            return( SupportType.eBaseSupport );
          }
          else if( 0 == String.Compare( v, "Custom", true ))
          {
            return( SupportType.eCustom );
          }
        }
      }

      // try to get type by checking name
      if( 0 == String.Compare( name, "Custom", true ))
      {
        return( SupportType.eCustom );
      }
      else if( supportPart.Domain != null && 0 == String.Compare( supportPart.Domain, "P3D", true ))
      {
        // Compares only the first four characters of the name, ignoring case.
        if( 0 == String.Compare( name, 0, "CSGD", 0, 4, true ))
        {
          return( SupportType.eDummyLeg );
        }
        else if( 0 == String.Compare( name, 0, "CSGT", 0, 4, true ))
        {
          return( SupportType.eTrapezeBar );
        }
        else if( 0 == String.Compare( name, 0, "CSGF", 0, 4, true ))
        {
          return( SupportType.eBaseSupport );
        }
        else if( 0 == String.Compare( name, "CSGE002", true ) || 
                 0 == String.Compare( name, "CSGB010", true ) ||
                 0 == String.Compare( name, "CSGB011", true ))
        {
          // Vertical supports are matched by three exact names rather than by a prefix.
          return( SupportType.eVerticalSupport );
        }
      }
      // Anything left unmatched counts as a plain support.
      return( SupportType.eSupport );
    }

    static public Support CreateSupportEntity( SupportInfo info, Autodesk.AutoCAD.DatabaseServices.Database db, out PartSizeProperties supportPart )
    {
      // A custom support builds no entity, so both the return value and supportPart are null.
      if( info.Type == SupportType.eCustom )
      {
        supportPart = null;
        return( null );
      }

      PartSizeProperties props = info.MakePart();
      supportPart = props;
      if( null == props )
      {
        return( null );
      }
      // The properties built from the info go to the overload that takes a PartSizeProperties, and
      // the caller also receives them through supportPart.
      return( CreateSupportEntity( supportPart, db) );
    }

    #endregion
  }
}
