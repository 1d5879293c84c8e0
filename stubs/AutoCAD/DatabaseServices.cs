// Stands in for the AutoCAD .NET API (DatabaseServices): a drawing read from the LAYER table and the
// ENTITIES section of a DXF file, and nothing more of DXF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead
    }

    public enum DxfCode
    {
        LayerName = 8
    }

    public struct ObjectId
    {
        internal ObjectId(DBObject obj)
        {
            Object = obj;
        }

        internal DBObject Object { get; }

        public bool IsValid => Object != null;

        // Nothing in the stand-in erases an object of the drawing.
        public bool IsErased => false;

        public static bool operator ==(ObjectId a, ObjectId b)
        {
            return a.Object == b.Object;
        }

        public static bool operator !=(ObjectId a, ObjectId b)
        {
            return a.Object != b.Object;
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectId id && id == this;
        }

        public override int GetHashCode()
        {
            return Object == null ? 0 : Object.GetHashCode();
        }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = typeCode;
            Value = value;
        }

        public int TypeCode { get; }

        public object Value { get; }
    }

    public abstract class DBObject : Drawable, IDisposable
    {
        public ObjectId ObjectId { get; internal set; }

        // The stand-in's objects hold nothing outside managed memory.
        public void Dispose()
        {
        }
    }

    public class Entity : DBObject
    {
        internal Entity(string dxfName)
        {
            DxfName = dxfName;
        }

        public string DxfName { get; }

        public string Layer { get; internal set; } = "0";

        // The space (block table record) that holds the entity.
        public ObjectId BlockId { get; internal set; }

        public Color Color { get; set; } = Color.ByLayer;

        // A copy that belongs to no database.
        public object Clone()
        {
            var copy = (Entity)MemberwiseClone();
            copy.ObjectId = default(ObjectId);
            return copy;
        }
    }

    public class LayerTableRecord : DBObject
    {
        public string Name { get; internal set; }

        public bool IsFrozen { get; internal set; }

        public bool IsOff { get; internal set; }
    }

    public class LayerTable : DBObject
    {
        internal readonly List<ObjectId> Layers = new List<ObjectId>();

        public IEnumerator GetEnumerator()
        {
            return Layers.GetEnumerator();
        }
    }

    public class BlockTableRecord : DBObject
    {
    }

    public class DBObjectCollection : List<DBObject>, IDisposable
    {
        public void Dispose()
        {
            Clear();
        }
    }

    public class Transaction : IDisposable
    {
        /// <summary>
        /// Ignores the mode and returns the object straight from the id, giving null for a default
        /// id. AutoCAD throws for a null id and ties the opened object to the transaction.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return id.Object;
        }

        /// <summary>
        /// Does nothing here, whereas disposing an AutoCAD transaction that was not committed
        /// aborts it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Database
    {
        public ObjectId LayerTableId { get; }

        public ObjectId CurrentSpaceId { get; }

        internal readonly List<Entity> Entities = new List<Entity>();

        /// <summary>
        /// AutoCAD's Database has no constructor that reads a DXF file. This one keeps only layer
        /// names, bit 1 of flag 70 as frozen and a negative colour 62 as off, plus each entity's
        /// layer (8) and paper-space flag (67). Every other group is ignored.
        /// </summary>
        public Database(string dxfFile)
        {
            var layers = new LayerTable();
            LayerTableId = Add(layers);
            // Model space is the current space; entities flagged as in paper space (group code 67) go to
            // the paper space.
            CurrentSpaceId = Add(new BlockTableRecord());
            var paperSpaceId = Add(new BlockTableRecord());
            var lines = File.ReadAllLines(dxfFile);
            string section = null, type = null;
            LayerTableRecord layer = null;
            Entity entity = null;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim());
                string value = lines[i + 1].Trim();
                if (code == 0)
                {
                    type = value;
                    layer = null;
                    entity = null;
                    if (value == "ENDSEC")
                        section = null;
                    else if (section == "TABLES" && value == "LAYER")
                        layers.Layers.Add(Add(layer = new LayerTableRecord()));
                    else if (section == "ENTITIES")
                        Add(entity = new Entity(value) { BlockId = CurrentSpaceId });
                }
                else if (code == 2 && type == "SECTION")
                    section = value;
                else if (layer != null && code == 2)
                    layer.Name = value;
                else if (layer != null && code == 70)
                    layer.IsFrozen = (int.Parse(value) & 1) != 0;
                else if (layer != null && code == 62)
                    layer.IsOff = int.Parse(value) < 0;
                else if (entity != null && code == 8)
                    entity.Layer = value;
                else if (entity != null && code == 67)
                    entity.BlockId = int.Parse(value) == 1 ? paperSpaceId : CurrentSpaceId;
            }
        }

        private ObjectId Add(DBObject obj)
        {
            obj.ObjectId = new ObjectId(obj);
            if (obj is Entity entity)
                Entities.Add(entity);
            return obj.ObjectId;
        }
    }
}
