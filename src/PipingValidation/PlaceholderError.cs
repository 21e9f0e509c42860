/*
 * Defines the drawing error for modelspace parts that have no associated annotation placeholders.
 * The constructor links the error to its own ConstGuid identifier, to PlaceholderRule's identifier
 * and to the drawing GUID passed in.
 */
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDDwgValidation;

namespace Autodesk.ProcessPower.PipingValidation
{
    class PlaceholderError : DrawingError
    {
        public PlaceholderError(string dwgGuid)
           : base("Parts In Modelspace Do Not Have Associated Annotation Placeholders", ConstGuid(), PlaceholderRule.ConstGuid(), dwgGuid)
        {
        }

        public static string ConstGuid()
        {
            return "Piping.PlaceholderError.Guid";
        }

        /// <summary>
        /// Builds a new one-item list on every read. The single entry pairs the explanation with a
        /// hint that points the user to the tool that adds missing annotation.
        /// </summary>
        public override LinkedList<ValidationDetail> Details
        {
            get
            {
                ValidationDetail vd;
                LinkedList<ValidationDetail> vdList = new LinkedList<ValidationDetail>();

                vd = new ValidationDetail();
                vd.Field = "Details";
                vd.Value = "One or more parts in the modelspace of the sheet or shared content drawing have no annotation placeholders associated with them.";
                vd.HelperString = "Please run the Add Remove Missing Annotation tool under the P&ID Utilities ribbon tab.";
                vdList.AddLast(vd);

                return vdList;
            }
        }
    }
}
