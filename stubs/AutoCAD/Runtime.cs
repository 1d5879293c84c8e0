// Stands in for the AutoCAD .NET API (Runtime, Colors, Geometry, Internal): only what the plug-in calls.
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Runtime
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public sealed class Color
    {
        private readonly string name;

        private Color(string name)
        {
            this.name = name;
        }

        // An entity read from the drawing takes its layer's colour.
        public static readonly Color ByLayer = new Color("ByLayer");

        public static Color FromRgb(byte red, byte green, byte blue)
        {
            return new Color(red + "," + green + "," + blue);
        }

        public override string ToString()
        {
            return name;
        }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    public class IntegerCollection : List<int>
    {
    }
}

namespace Autodesk.AutoCAD.Internal
{
    public static class Utils
    {
        // The stand-in has no drawing view to give the focus to.
        public static void SetFocusToDwgView()
        {
        }
    }
}
