/*
 * Builds, once per process, a DataSet with a single ScriptGroup table listing the support scripts
 * known to SupportHelper. Each row holds a script's name, group description and description.
 */
using System.Data;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.AcPp3dObjectsUtils;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.P3dDataLinks;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dContentMgd;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.PnP3dPipeSupport;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Project.SupportDragAndDrop;
using System.Collections;
using System.Collections.Generic;

namespace  Autodesk.ProcessPower.PnP3dPipeSupportsUtil
{
  public class PipeSupportType
  {
    protected static DataSet m_dataSet = null;
    /// <summary>
    /// Return the list of DataSet
    /// </summary>
    public static DataSet GetDataSet()
    {
      // The set is cached after the first call, even when Scripts was null and the table stayed
      // empty, so later script changes don't show up.
      if (m_dataSet == null)
      {
        m_dataSet = new DataSet();
        DataTable table = new DataTable("ScriptGroup");
        table.Columns.Add(new DataColumn("ScriptName"));
        table.Columns.Add(new DataColumn("Group"));
        table.Columns.Add(new DataColumn("FirstPortEndtypes"));
        table.Columns.Add(new DataColumn("Description"));
        m_dataSet.Tables.Add(table);

     
          IList<SupportInfo> Scripts = SupportHelper.Scripts;
          if (Scripts != null)
          {
          foreach (SupportInfo script in Scripts)
            {
           object[] rowData = new object[4];
           rowData[0] = script.ScriptName;
           rowData[1] = script.GroupDescription;
           // FirstPortEndtypes is left null in every row.
           rowData[2] = null;
           rowData[3] = script.ScriptDescription;
           table.Rows.Add(rowData);
          }
        }
      }
      return m_dataSet;
    }
  }
}
