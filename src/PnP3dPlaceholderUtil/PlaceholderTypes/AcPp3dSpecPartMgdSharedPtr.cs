namespace Autodesk.ProcessPower.PnP3dSpecUI
{
    partial class AcPp3dSpecPartMgdSharedPtr
    {
        private void NativeCleanUp()
        {
            throw new System.NotImplementedException();
        }
    }
}
