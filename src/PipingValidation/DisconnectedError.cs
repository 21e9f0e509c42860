/*
 * Defines the drawing error reported under DisconnectedRule's GUID for a given drawing GUID, with
 * its title, description and detail text all loaded from resource strings.
 */
using System;
using System.Collections.Generic;

using Autodesk.ProcessPower.PnIDDwgValidation;


namespace Autodesk.ProcessPower.PipingValidation
{
    class DisconnectedError : DrawingError
    {
        public DisconnectedError(string dwgGuid) :
            base(Module1.LoadResourceString(150u),
                    Module1.LoadResourceString(151u),
                    DisconnectedRule.ConstGuid(),
                    dwgGuid)
        { }
        public static string ConstGuid() { return "Piping.DisconnectedError.Guid"; }

        /// <summary>
        /// Builds a fresh one-item list on each read, so callers can change the returned list
        /// without affecting later reads.
        /// </summary>
        public override LinkedList<ValidationDetail> Details
        {
            get
            {
                LinkedList<ValidationDetail> details = new LinkedList<ValidationDetail>();

                ValidationDetail detail = new ValidationDetail();
                detail.Field = Module1.LoadResourceString(152u);
                detail.Value = Module1.LoadResourceString(153u);
                detail.HelperString = Module1.LoadResourceString(154u);

                details.AddLast(detail);

                return details;
            }
        }
    }
} // namespace Autodesk.ProcessPower.PipingValidation
