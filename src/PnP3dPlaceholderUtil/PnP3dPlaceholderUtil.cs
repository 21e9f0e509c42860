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

		public static ATDCallBackDelegate m_callBack = null;

		public static unsafe void AssignTagWithSubProps(AcDbObjectId* obj, string Tag, string TagFormat)
		{
			AssignTag(obj, Tag);
			if (!string.IsNullOrEmpty(TagFormat))
			{
				FormatToolsUtil formatToolsUtil = new FormatToolsUtil();
				IntPtr val = new IntPtr(*(long*)obj);
				ObjectId objectId = new ObjectId(val);
				FormatField[] array = formatToolsUtil.TokenizeValueAgainstFormatString(TagFormat, Tag, objectId, bForceEvaluate: true);
				int num = 0;
				if (0 < array.Length)
				{
					do
					{
						FormatField formatField = array[num];
						string text = formatField.msValue;
						string propertyName = formatField.msClassOrCategory + "." + formatField.msPropertyName;
						formatToolsUtil.AssignProperty(text, propertyName, objectId);
						num++;
					}
					while (num < array.Length);
				}
			}
		}

		public static string AcadPath()
		{
			AcadApplication acadApplication = (AcadApplication)Application.AcadApplication;
			if (acadApplication == null)
			{
				return string.Empty;
			}
			return acadApplication.Path;
		}
	}

}
