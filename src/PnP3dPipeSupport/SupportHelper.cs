/*
 * Lists the pipe support scripts, finds one by script name, and creates a Support entity whose
 * values copy a part's properties as text. The list is read on first use and is kept for every
 * later call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.ProcessPower.Common;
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
    /// <summary>
    /// This stays null until Scripts first reads the file, and the file is not read again
    /// afterwards.
    /// </summary>
    static List<SupportInfo> s_scripts;

    // read once from SupportScripts.txt beside the plug-in, one script a line:
    // name <TAB> group <TAB> description <TAB> type word <TAB> IsoSKey <TAB> can rotate <TAB> can flip
    static public IList<SupportInfo> Scripts
    {
      get
      {
        if( null == s_scripts )
        {
          List<SupportInfo> scripts = new List<SupportInfo>();
          foreach( string line in File.ReadAllLines( Path.Combine( RegUtils.GetLocalMachineVerticalEnvPath(), "SupportScripts.txt" )))
          {
            if( line.Length == 0 || line.StartsWith( "#" ))
              continue;
            string[] f = line.Split( '\t' );
            SupportInfo info = new SupportInfo();
            info.ScriptName = f[0];
            info.GroupDescription = f[1];
            info.ScriptDescription = f[2];
            // The type word gets an "e" prefix and is matched ignoring case, so "dummyleg" gives
            // eDummyLeg. An unknown word, or fewer than seven fields, throws.
            info.Type = (SupportType)Enum.Parse( typeof( SupportType ), "e" + f[3], true );
            info.IsoSKey = f[4];
            info.CanRotate = bool.Parse( f[5] );
            info.CanFlip = bool.Parse( f[6] );
            scripts.Add( info );
          }
          scripts.Sort();
          s_scripts = scripts;
        }
        return( s_scripts );
      }
    }

    static public SupportInfo FindSupportInfo( string scriptName )
    {
      SupportInfo key = new SupportInfo();
      key.ScriptName = scriptName;
      // The key carries only the script name, so the match rests on SupportInfo's own equality.
      int i = Scripts.IndexOf( key );
      return( i < 0 ? null : Scripts[i] );
    }

    static public Support CreateSupportEntity( PartSizeProperties supportPart, Autodesk.AutoCAD.DatabaseServices.Database db )
    {
      Support support = new Support();
      support["Name"] = supportPart.Name;
      foreach( string name in supportPart.PropNames )
      {
        // Invariant culture keeps the text culture-free, so 1.5 is stored as "1.5" in every
        // locale.
        support[name] = Convert.ToString( supportPart.PropValue( name ), CultureInfo.InvariantCulture );
      }
      db.Add( support );
      return( support );
    }
  }
}
