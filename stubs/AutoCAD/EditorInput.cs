// Stands in for the AutoCAD .NET API (EditorInput): the command line is the console.
using System;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        Error,
        OK
    }

    public class SelectionFilter
    {
        public SelectionFilter(TypedValue[] values)
        {
            Values = values;
        }

        internal TypedValue[] Values { get; }
    }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public int Count => ids.Length;

        public ObjectId[] GetObjectIds()
        {
            return ids;
        }
    }

    public class PromptSelectionResult
    {
        public PromptStatus Status { get; internal set; }

        public SelectionSet Value { get; internal set; }
    }

    public class Editor
    {
        private readonly Database database;

        internal Editor(Database database)
        {
            this.database = database;
        }

        // Every entity of the drawing whose layer is named in each LayerName value, a comma-separated
        // list matched without regard to case, whatever the layer's state.
        public PromptSelectionResult SelectAll(SelectionFilter filter)
        {
            var layerNames = filter.Values.Where(v => v.TypeCode == (int)DxfCode.LayerName).Select(v => Convert.ToString(v.Value).Split(','));
            var ids = database.Entities.Where(e => layerNames.All(names => names.Contains(e.Layer, StringComparer.OrdinalIgnoreCase))).Select(e => e.ObjectId).ToArray();
            if (ids.Length == 0)
                return new PromptSelectionResult { Status = PromptStatus.Error };
            return new PromptSelectionResult { Status = PromptStatus.OK, Value = new SelectionSet(ids) };
        }

        public void WriteMessage(string message)
        {
            Console.Write(message);
        }

        public void PostCommandPrompt()
        {
            Console.Write("Command: ");
        }
    }
}
