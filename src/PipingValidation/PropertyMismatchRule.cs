/*
 * Declares the piping drawing rule that PropertyMismatchError names as its owner. Its base gets a
 * starred title, the fixed identifier from ConstGuid and a description about matching properties.
 */
using System;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDDwgValidation;

namespace Autodesk.ProcessPower.PipingValidation
{
    class PropertyMismatchRule : PipingDrawingRule
    {
        public PropertyMismatchRule()
            : base("* Piping Objects must match with Annotation placeholders", ConstGuid(),
            "Piping Objects must have annotation placeholders matching their properties.")
        {
        }

        public static string ConstGuid()
        {
            return "Piping.PropertyMismatchRule.Guid";
        }
    }
}
