using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.ProcessPower.P3D2ACP
{
    /// <summary>
    /// Base for the connection point commands: run() picks the active editor and the subclass does
    /// the work.
    /// </summary>
    abstract class ConnectorCmds : IDisposable
    {
        // Summary:
        //      run the command on the command line of the active document
        public void run()
        {
            run(Application.DocumentManager.MdiActiveDocument.Editor);
        } // method

        // Summary:
        //      the command's own work
        protected abstract void run(Editor ed);

        // Summary:
        //      let the user select an object of type T; says so when the object is of another kind
        internal static T SelectObject<T>(Editor ed, string prompt, string notThatKind) where T : DBObject
        {
            // A cancelled or failed pick returns null with no message.
            PromptEntityResult res = ed.GetEntity(prompt);
            if (res.Status != PromptStatus.OK)
                return null;
            // An object of another type gives null from the cast, so the caller sees the same null
            // as for a cancel, after the message.
            T obj = res.ObjectId.GetObject() as T;
            if (obj == null)
                ed.WriteMessage(notThatKind);
            return obj;
        } // method

        public virtual void Dispose()
        {
        }
    }
} // namespace Autodesk.ProcessPower.P3D2ACP
