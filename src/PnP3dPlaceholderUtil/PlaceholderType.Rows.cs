using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	public partial class PlaceholderType
	{
		static bool RowContains(PnPRow row, string text)
		{
			throw new System.NotImplementedException();
		}
	}
}
