/*
 * Shows or hides an overlay of the geometry on hidden layers from a small tool window, and lets
 * the user discard that overlay. The buttons call the static commands of LayerContentShowLoad and
 * read its shared ObjsActivated collection to decide whether to reuse the cached overlay or build
 * a new one.
 */
using System;

namespace TORTERIO
{
    public partial class F_Main
    {
        private bool pHiddenObjectsON;

        public F_Main()
        {
            pHiddenObjectsON = false;
            InitializeComponent();
        }

        private void CMD_ReleaseCache_Click(object sender, EventArgs e)
        {
            LayerContentShowLoad.Commands.TORTERIOLayerContentReset();
        }

        private void CMD_LayerONOFF_Click(object sender, EventArgs e)
        {
            if (pHiddenObjectsON)
            {
                LayerContentShowLoad.Commands.TORTERIOLayerContentHidePrevious();
                pHiddenObjectsON = false;
            }
            else
            {
                if (LayerContentShowLoad.ObjsActivated is object && LayerContentShowLoad.ObjsActivated.Count > 0)
                    LayerContentShowLoad.Commands.PelteLorPrevious();
                else
                {
                    LayerContentShowLoad.Commands.PelteLorGrey();
                }
                // The flag turns on only if clones are cached after the call; when a new grey
                // build finds nothing, it stays false.
                pHiddenObjectsON = LayerContentShowLoad.ObjsActivated is object && LayerContentShowLoad.ObjsActivated.Count > 0;
            }
            // Returns keyboard focus to the drawing view so the user can keep working there after
            // clicking.
            Autodesk.AutoCAD.Internal.Utils.SetFocusToDwgView();
        }
    }
}
