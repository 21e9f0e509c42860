/*
 * Serves as the base for piping drawing rules that read and write their enabled flag through the
 * piping project part, keyed by the rule's Guid. It also supplies a helper that turns a native
 * object ID pointer into a managed ObjectId.
 */
using System;


using Autodesk.ProcessPower.PnIDDwgValidation;
using Autodesk.ProcessPower.Validation;
using Autodesk.ProcessPower.PlantInstance;
using PartsRepositoryCS = Autodesk.ProcessPower.PartsRepository;

namespace Autodesk.ProcessPower.PipingValidation
{
    abstract class PipingDrawingRule : DrawingRule, IAcPpDrawingValidationRule
    {
        public PipingDrawingRule(string desc, string guid, string name) : base(desc, guid, name) { }
        public override bool GetEnabledFromCurrentProject()
        {
            return GetEnabledFromPipingPart(Guid);
        }
        public override void SetEnabledToCurrentProject(bool value)
        {
            SetEnabledToPipingPart(Guid, value);
        }

        /// <summary>
        /// Reads the 64-bit value at objId and wraps it as a managed ObjectId, so objId must be
        /// non-null and point to at least eight readable bytes.
        /// </summary>
        protected static unsafe Autodesk.AutoCAD.DatabaseServices.ObjectId AcDbObjectIdToObjectId(AcDbObjectId* objId)
        {
            Autodesk.AutoCAD.DatabaseServices.ObjectId id = new Autodesk.AutoCAD.DatabaseServices.ObjectId(new IntPtr(*(long*)objId));

            return id;
        }
    }
} // namespace Autodesk.ProcessPower.PipingValidation
