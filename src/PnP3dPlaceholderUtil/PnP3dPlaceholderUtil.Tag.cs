/*
 * Writes a tag into a drawing object's Tag property through the Piping project part's data links,
 * and does nothing when the project has no Piping part; the native id is read as a 64-bit value to
 * build the ObjectId.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using System;

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	public partial class PnP3dPlaceholderUtil
	{
		public static unsafe void AssignTag(AcDbObjectId* obj, string Tag)
		{
			ProjectSubProject pipingProject = PlantApplication.ProjectPart("Piping");
			if (pipingProject == null)
			{
				return;
			}
			ObjectId objectId = new ObjectId(new IntPtr(*(long*)obj));
			pipingProject.DataLinksManager.SetProperty(objectId, "Tag", Tag);
		}
	}
}
