using System;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	public partial class PlaceholderType
	{
		// True when the part row's spec name contains text, ignoring case.
		internal static bool RowContains(PnPRow row, string text)
		{
			object spec = (row == null) ? null : row["Spec"];
			if (spec == null)
				return false;

			return spec.ToString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
