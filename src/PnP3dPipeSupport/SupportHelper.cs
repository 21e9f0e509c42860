using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.PnP3dObjects;

namespace Autodesk.ProcessPower.PnP3dPipeSupport
{
  public enum SupportType
  {
    eSupport = 0,
    eDummyLeg,
    eTrapezeBar,
    eVerticalSupport,
    eBaseSupport,
    eCustom
  }

  public partial class SupportHelper
  {
    static public IList<SupportInfo> Scripts
    {
      get { throw new NotImplementedException(); }
    }

    static public SupportInfo FindSupportInfo( string scriptName )
    {
      throw new NotImplementedException();
    }

    static public Support CreateSupportEntity( PartSizeProperties supportPart, Autodesk.AutoCAD.DatabaseServices.Database db )
    {
      throw new NotImplementedException();
    }
  }
}
