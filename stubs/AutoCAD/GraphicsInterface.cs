// Stands in for the AutoCAD .NET API (GraphicsInterface): its transient graphics are this stand-in's screen.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public abstract class Drawable
    {
    }

    public enum TransientDrawingMode
    {
        Main
    }

    public class TransientManager
    {
        public static TransientManager CurrentTransientManager { get; } = new TransientManager();

        // What is drawn now, in the order it was drawn.
        public List<Drawable> Drawn { get; } = new List<Drawable>();

        /// <summary>
        /// Mode, sub-mode and viewport numbers are ignored here, and only Entity drawables work,
        /// since Show casts each one to Entity.
        /// </summary>
        public bool AddTransient(Drawable drawable, TransientDrawingMode mode, int subDrawingMode, IntegerCollection viewportNumbers)
        {
            Drawn.Add(drawable);
            Show("drawn", drawable);
            return true;
        }

        public bool EraseTransient(Drawable drawable, IntegerCollection viewportNumbers)
        {
            if (!Drawn.Remove(drawable))
                return false;
            Show("erased", drawable);
            return true;
        }

        private static void Show(string what, Drawable drawable)
        {
            var entity = (Entity)drawable;
            Console.WriteLine(what + ": " + entity.DxfName + " on layer " + entity.Layer + ", colour " + entity.Color);
        }
    }
}
