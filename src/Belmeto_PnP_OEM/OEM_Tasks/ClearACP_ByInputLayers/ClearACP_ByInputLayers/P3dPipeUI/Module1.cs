using System;

internal partial class Module1
{
    internal static double pi;

    internal static unsafe bool isPartPlaceholder(AcDbObjectId* objId)
    {
        return isPartPlaceholder(objId, null, false);
    }

    internal static unsafe bool isPartPlaceholder(AcDbObjectId* objId, AcPpDataLinksManager* dlm, bool bCustomPart)
    {
        throw new NotImplementedException();
    }

    internal static void InitializePi()
    {
        pi = Math.Atan(1.0) * 4.0;
    }
}
