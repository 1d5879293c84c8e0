// Stands in for the AutoCAD .NET API (EditorInput): the command line is the console.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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

        // Every entity of the drawing whose layer matches each LayerName value, a comma-separated list of
        // wildcard patterns matched without regard to case, whatever the layer's state.
        public PromptSelectionResult SelectAll(SelectionFilter filter)
        {
            var layerPatterns = filter.Values.Where(v => v.TypeCode == (int)DxfCode.LayerName).Select(v => Convert.ToString(v.Value).Split(',').Select(ToRegex).ToArray());
            var ids = database.Entities.Where(e => layerPatterns.All(patterns => patterns.Any(p => p.IsMatch(e.Layer)))).Select(e => e.ObjectId).ToArray();
            if (ids.Length == 0)
                return new PromptSelectionResult { Status = PromptStatus.Error };
            return new PromptSelectionResult { Status = PromptStatus.OK, Value = new SelectionSet(ids) };
        }

        // A wildcard pattern: # a digit, @ a letter, . a character that is neither, * any run of
        // characters, ? any character, [...] one of a set ([~...] none of it), ~ first matches what the
        // rest does not, and ` takes the next character as it is.
        private static Regex ToRegex(string pattern)
        {
            bool negated = pattern.StartsWith("~");
            var regex = new StringBuilder(negated ? "^(?!" : "^(");
            for (int i = negated ? 1 : 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '`' && i + 1 < pattern.Length)
                    regex.Append(Regex.Escape(pattern[++i].ToString()));
                else if (c == '[' && pattern.IndexOf(']', i + 1) > i + 1)
                {
                    int end = pattern.IndexOf(']', i + 1);
                    string set = pattern.Substring(i + 1, end - i - 1);
                    regex.Append(set.StartsWith("~") ? "[^" + Regex.Escape(set.Substring(1)) + "]" : "[" + Regex.Escape(set) + "]");
                    i = end;
                }
                else
                    regex.Append(c == '#' ? "[0-9]" : c == '@' ? "[A-Za-z]" : c == '.' ? "[^A-Za-z0-9]" : c == '*' ? ".*" : c == '?' ? "." : Regex.Escape(c.ToString()));
            }
            return new Regex(regex + "$)" + (negated ? ".*$" : ""), RegexOptions.IgnoreCase);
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
