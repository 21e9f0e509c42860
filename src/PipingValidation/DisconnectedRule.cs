/*
 * Declares a piping drawing rule. Its base gets a starred title, a fixed identifier string from
 * ConstGuid, and a description requiring annotation placeholders on piping objects.
 */
using System;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDDwgValidation;

namespace Autodesk.ProcessPower.PipingValidation
{
    class DisconnectedRule : PipingDrawingRule
    {
        public DisconnectedRule()
            : base("* Piping Objects must have annotation placeholders", ConstGuid(),
            "Piping Objects must have annotation placeholders.")
        {
        }

        public static string ConstGuid()
        {
            return "Piping.DisconnectedRule.Guid";
        }
    }
}
