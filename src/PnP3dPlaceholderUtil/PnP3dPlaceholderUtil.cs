/*
 * Holds tag helpers and an AutoCAD install-path lookup. AssignTagWithSubProps first assigns the
 * tag, then splits it against a format string and assigns each resulting field as a property on
 * the same object.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Interop;
using Autodesk.ProcessPower.PnPCommonDbx;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	public partial class PnP3dPlaceholderUtil
	{
		public delegate string ATDCallBackDelegate([MarshalAs(UnmanagedType.U1)] bool bProactive, ObjectId objId, string className);

		/// <summary>
		/// Public static callback slot, null until a caller assigns it.
		/// </summary>
		public static ATDCallBackDelegate m_callBack = null;

		public static unsafe void AssignTagWithSubProps(AcDbObjectId* obj, string Tag, string TagFormat)
		{
			AssignTag(obj, Tag);
			if (!string.IsNullOrEmpty(TagFormat))
			{
				FormatToolsUtil formatToolsUtil = new FormatToolsUtil();
				// Rebuilds a managed ObjectId from the 64-bit value at obj, so obj must point to a
				// valid AcDbObjectId.
				ObjectId objectId = new ObjectId(new IntPtr(*(long*)obj));
				FormatField[] fields = formatToolsUtil.TokenizeValueAgainstFormatString(TagFormat, Tag, objectId, bForceEvaluate: true);
				int i = 0;
				if (0 < fields.Length)
				{
					do
					{
						FormatField formatField = fields[i];
						// Property names are built as class-or-category, a dot, then the property
						// name; for example, category Tag with property Number gives Tag.Number.
						string propertyName = formatField.msClassOrCategory + "." + formatField.msPropertyName;
						formatToolsUtil.AssignProperty(formatField.msValue, propertyName, objectId);
						i++;
					}
					while (i < fields.Length);
				}
			}
		}

		public static string AcadPath()
		{
			AcadApplication acadApplication = (AcadApplication)Application.AcadApplication;
			// When there is no application object, the result is an empty string rather than null.
			if (acadApplication == null)
			{
				return string.Empty;
			}
			return acadApplication.Path;
		}
	}

}
