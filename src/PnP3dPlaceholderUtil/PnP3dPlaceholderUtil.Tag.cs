namespace Autodesk.ProcessPower.PnP3dPlaceholderUtil
{
	public partial class PnP3dPlaceholderUtil
	{
		public static unsafe void AssignTag(AcDbObjectId* obj, string Tag)
		{
			throw new System.NotImplementedException();
		}
	}
}
