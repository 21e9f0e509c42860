/*
 * Defines the drawing error for modelspace parts and paperspace dynamic content whose property
 * values differ. The constructor links it to its own identifier, to PropertyMismatchRule's
 * identifier and to the given drawing GUID.
 */
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDDwgValidation;

namespace Autodesk.ProcessPower.PipingValidation
{
    class PropertyMismatchError : DrawingError
    {
        public PropertyMismatchError(string dwgGuid)
           : base("Parts In Model Space And Dynamic Content In Paperspace Must Have Same Property Values", ConstGuid(), PropertyMismatchRule.ConstGuid(), dwgGuid)
        {
        }

        public static string ConstGuid()
        {
            return "Piping.PropertyMismatchError.Guid";
        }

        /// <summary>
        /// Every get allocates a new list holding one detail entry, so a caller can change the
        /// returned list without affecting later reads.
        /// </summary>
        public override LinkedList<ValidationDetail> Details
        {
            get
            {
                ValidationDetail vd;
                LinkedList<ValidationDetail> vdList = new LinkedList<ValidationDetail>();

                vd = new ValidationDetail();
                vd.Field = "Details";
                vd.Value = "The parts of the same type in paperspace must have the same property values as those in modelspace.";
                vd.HelperString = "Please update the paperspace dynamic info template properties.";
                vdList.AddLast(vd);

                return vdList;
            }
        }
    }
}
