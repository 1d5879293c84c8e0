/*
 * Draws copies of the entities that sit on frozen or off layers in the current space as transient
 * graphics on screen, without changing the drawing. PelteLor selects those entities and clones
 * them in grey or red into the static ObjsActivated collection, then calls PelteLorPrevious, which
 * adds each clone as a transient. Hiding erases the transients but keeps the clones for reuse,
 * while a reset also disposes the clones and sets the collection to null. When the extension
 * loads, Initialize prints a load message and opens the modeless F_Main form, whose buttons call
 * these commands.
 */
using System;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using System.Text.RegularExpressions;
using OpenMode = Autodesk.AutoCAD.DatabaseServices.OpenMode;

namespace TORTERIO
{
    public class LayerContentShowLoad
    {
        public class Commands
        {
            [CommandMethod("TORTERIOLayerContent_ShowForm")]
            public static void TORTERIOLayerContent_ShowForm()
            {
                // A form is created only when none exists or the previous one is disposed, so
                // running the command again shows the same window.
                if (pAppForm == null || pAppForm.IsDisposed)
                    pAppForm = new F_Main();
                Autodesk.AutoCAD.ApplicationServices.Application.ShowModelessDialog(pAppForm);
            }

            // PelteLorColor
            [CommandMethod("PelteLorColor")]
            public static void PelteLorColor()
            {
                PelteLor(false);
            }

            // PelteLorGrey
            [CommandMethod("PelteLorGrey")]
            public static void PelteLorGrey()
            {
                PelteLor(true);
            }

            // TORTERIOLayerContentReset
            [CommandMethod("TORTERIOLayerContentReset")]
            public static void TORTERIOLayerContentReset()
            {
                // An empty, non-null collection is left in place here; clearTransientGraphics
                // itself would also accept it.
                if (ObjsActivated is object && ObjsActivated.Count > 0)
                    clearTransientGraphics();
            }

            // PelteLorPrevious
            [CommandMethod("PelteLorPrevious")]
            public static void PelteLorPrevious()
            {
                if (ObjsActivated is object && ObjsActivated.Count > 0)
                {
                    // The cached clones are shown again as they are, without a new selection or
                    // transaction, in main drawing mode with subdrawing mode 255.
                    var pTransMgr = TransientManager.CurrentTransientManager;
                    var pIntCol = new IntegerCollection();
                    foreach (Entity pObj in ObjsActivated)
                        pTransMgr.AddTransient(pObj, TransientDrawingMode.Main, 255, pIntCol);
                }
            }

            // TORTERIOLayerContentHidePrevious
            [CommandMethod("TORTERIOLayerContentHidePrevious")]
            public static void TORTERIOLayerContentHidePrevious()
            {
                if (ObjsActivated is object && ObjsActivated.Count > 0)
                    hideTransientGraphics();
            }
        }

        /// <summary>
        /// Null means nothing is cached; otherwise it holds clones made in PelteLor, which are not
        /// in the database and are disposed only by clearTransientGraphics.
        /// </summary>
        internal static DBObjectCollection ObjsActivated = null;

        /// <summary>
        /// One form instance is shared by every run of TORTERIOLayerContent_ShowForm.
        /// </summary>
        private static F_Main pAppForm = null;

        public LayerContentShowLoad()
        {
        }

        /// <summary>
        /// Removes the overlay but keeps the clones, so PelteLorPrevious can show them again
        /// without a new selection.
        /// </summary>
        private static void hideTransientGraphics()
        {
            if (ObjsActivated is object && ObjsActivated.Count > 0)
            {
                // Errors from the transient manager are ignored, so hiding never stops the caller.
                try
                {
                    var pTransMgr = TransientManager.CurrentTransientManager;
                    var pIntCol = new IntegerCollection();
                    foreach (Entity pObj in ObjsActivated)
                        pTransMgr.EraseTransient(pObj, pIntCol);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Every clone is erased from the screen and disposed, then the collection is disposed and
        /// set to null, so the next PelteLorPrevious does nothing until PelteLor builds a new
        /// cache.
        /// </summary>
        private static void clearTransientGraphics()
        {
            if (ObjsActivated is object)
            {
                try
                {
                    var pTransMgr = TransientManager.CurrentTransientManager;
                    var pIntCol = new IntegerCollection();
                    foreach (Entity pObj in ObjsActivated)
                    {
                        pTransMgr.EraseTransient(pObj, pIntCol);
                        pObj.Dispose();
                    }
                }
                catch (System.Exception)
                {
                }
                // A separate try means the collection is still disposed when the erase loop throws
                // part way through.
                try
                {
                    ObjsActivated.Dispose();
                    ObjsActivated = null;
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns each layer name at most once. For example, a layer that is both frozen and off
        /// is added by the frozen check, and the off check then skips it through Contains.
        /// </summary>
        private static List<string> getLayersToShow(Database AcadDocDB, Transaction TrAct, bool addFrozen, bool addOFF)
        {
            var rv = new List<string>();
            var pLayerTable = TrAct.GetObject(AcadDocDB.LayerTableId, OpenMode.ForRead) as LayerTable;
            foreach (ObjectId pLayerId in pLayerTable)
            {
                // Erased layer records are skipped, so deleted layers never enter the filter.
                if (pLayerId.IsValid && !pLayerId.IsErased)
                {
                    var pLayerRec = TrAct.GetObject(pLayerId, OpenMode.ForRead) as LayerTableRecord;
                    if (pLayerRec.IsFrozen && addFrozen)
                        rv.Add(pLayerRec.Name);
                    if (pLayerRec.IsOff)
                    {
                        if (addOFF && !rv.Contains(pLayerRec.Name))
                            rv.Add(pLayerRec.Name);
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// Returns null when no document is active or the lookup throws; callers test for that.
        /// </summary>
        private static Document getCurrentDocument()
        {
            Document rv = null;
            try
            {
                rv = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            }
            catch (System.Exception)
            {
            }
            return rv;
        }

        private static Editor getCurrentEditor()
        {
            Editor rv = null;
            try
            {
                if (getCurrentDocument() is object && getCurrentDocument().Editor is object)
                    rv = getCurrentDocument().Editor;
            }
            catch (System.Exception)
            {
            }
            return rv;
        }

        /// <summary>
        /// Blank or whitespace-only messages are dropped. When toMsgBox is set or no document is
        /// open, the text goes to a message box; otherwise it goes to the command line.
        /// </summary>
        private static void sendMessage(string MsgStr, bool toMsgBox, bool dontSendPostCommandPrompt = false)
        {
            if (MsgStr.Trim().Length > 0)
            {
                var mystr = MsgStr.Trim();
                while (mystr.StartsWith(Constants.vbCrLf))
                    mystr = Strings.Mid(mystr, Constants.vbCrLf.Length);
                if (toMsgBox || getCurrentDocument() is null)
                    Interaction.MsgBox(mystr, MsgBoxStyle.OkOnly, My.MyProject.Application.Info.AssemblyName + " - Message");
                else
                {
                    if (getCurrentEditor() is object)
                    {
                        getCurrentEditor().WriteMessage(Constants.vbCrLf + mystr + Constants.vbCrLf);
                        // Initialize passes true here so its several load lines are not each
                        // followed by a fresh command prompt.
                        if (!dontSendPostCommandPrompt)
                            getCurrentEditor().PostCommandPrompt();
                    }
                }
            }
        }

        /// <summary>
        /// Initialize is called when the assembly is loaded into the application.
        /// </summary>
        public class LayerContentShowExtension : IExtensionApplication
        {
            public void Initialize()
            {
                sendMessage(My.MyProject.Application.Info.AssemblyName + " loading (for internal use only)", false, true);
                sendMessage("   Commands defined:", false, true);
                sendMessage("      TORTERIOLayerContent_ShowForm", false, true);
                sendMessage(My.MyProject.Application.Info.Copyright, false, true);
                // The form opens at load only when an editor exists, that is, when a document is
                // active.
                if (getCurrentEditor() is object)
                    Commands.TORTERIOLayerContent_ShowForm();
            }

            public void Terminate()
            {
            }
        }

        /// <summary>
        /// asGrey picks grey (128,128,128) over red (255,0,0) for the clones.
        /// </summary>
        private static void PelteLor(bool asGrey)
        {
            Document doc = null;
            Editor ed = null;
            Transaction TrAct = null;
            try
            {
                doc = getCurrentDocument();
                ed = getCurrentEditor();
                // With no active document, doc is null and this line throws; the catch then clears
                // the cache and prints the exception message.
                TrAct = doc.TransactionManager.StartTransaction();
                // Earlier transients are erased and their clones disposed first, so a second run
                // never stacks two overlays or leaks entities or an empty collection.
                if (ObjsActivated is object)
                    clearTransientGraphics();
                ObjsActivated = new DBObjectCollection();
                // Both flags are true, so frozen and off layers are both included.
                var pLayerList = getLayersToShow(doc.Database, TrAct, true, true);
                // Layer names, their wildcard characters escaped with a backquote, joined with commas
                // form one LayerName filter that matches any of them; an empty list gives an empty
                // pattern.
                string pFilterOnLayers = Strings.Join(pLayerList.ConvertAll(n => Regex.Replace(n, "[#@.*?~\\[\\]`-]", "`$0")).ToArray(), ",");
                var pCurrentSpace = TrAct.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForRead) as BlockTableRecord;
                // For example, layers A-1 and Wall give the pattern A`-1,Wall, which matches
                // entities on either layer.
                var pSelFilter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.LayerName, pFilterOnLayers) });
                // SelectAll collects entities from every layout, so those outside pCurrentSpace are
                // skipped below.
                var pSelRes = ed.SelectAll(pSelFilter);
                // When nothing is found, ObjsActivated stays a new, empty collection, so F_Main
                // leaves its flag off.
                if (pSelRes is object && pSelRes.Status == PromptStatus.OK && pSelRes.Value.Count > 0)
                {
                    var pTransMgr = TransientManager.CurrentTransientManager;
                    var pIntCol = new IntegerCollection();
                    foreach (ObjectId pSel_id in pSelRes.Value.GetObjectIds())
                    {
                        if (pSel_id.IsValid && !pSel_id.IsErased)
                        {
                            var pEntSel = TrAct.GetObject(pSel_id, OpenMode.ForRead) as Entity;
                            if (pEntSel.BlockId != pCurrentSpace.ObjectId)
                                continue;
                            // Clone returns a copy outside the database, so setting its colour
                            // changes only what is drawn on screen and never the drawing itself.
                            var pEntClone = (Entity)pEntSel.Clone();
                            if (asGrey)
                                pEntClone.Color = Autodesk.AutoCAD.Colors.Color.FromRgb(128, 128, 128);
                            else
                            {
                                // Show in Red
                                pEntClone.Color = Autodesk.AutoCAD.Colors.Color.FromRgb(255, 0, 0);
                            }
                            // The collection owns the clones from here on, and
                            // clearTransientGraphics disposes them later.
                            ObjsActivated.Add(pEntClone);
                        }
                    }

                    // show objects
                    Commands.PelteLorPrevious();
                }
                else
                {
                    sendMessage("nothing to show", false, false);
                }
            }
            catch (System.Exception ex)
            {
                // A partial cache is dropped, so nothing half built is shown again later.
                clearTransientGraphics();
                sendMessage(ex.Message, false, false);
            }
            finally
            {
                // The transaction is only read from and is disposed without Commit, so the drawing
                // is left as it was.
                if (TrAct is object)
                {
                    TrAct.Dispose();
                    TrAct = null;
                }
            }
        }
    }
}
