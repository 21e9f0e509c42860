/*
 * Frees the native object unless it is detached, then always clears the pointer.
 */
namespace Autodesk.ProcessPower.PnP3dSpecUI
{
    partial class AcPp3dSpecPartMgdSharedPtr
    {
        unsafe private void NativeCleanUp()
        {
            if (!m_bDetached)
                Module1.delete(m_nativePtr);
            m_nativePtr = null;
        }
    }
}
