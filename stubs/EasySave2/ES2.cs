// Stand-in for Easy Save 2's type handlers and streams: an ES2Type writes and reads one type;
// ES2Writer and ES2Reader write and read values in order over one binary stream.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public abstract class ES2Type
{
    public byte key;

    /// <summary>
    /// storedType is ignored in this stub, whereas Easy Save 2's ES2Type constructor keeps it as
    /// the type the handler stands for.
    /// </summary>
    protected ES2Type(Type storedType) { }

    public abstract void Write(object data, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
}

public class ES2Writer
{
    readonly BinaryWriter m_writer;

    public ES2Writer(Stream stream) { m_writer = new BinaryWriter(stream, Encoding.UTF8, true); }

    public void Write(byte value) { m_writer.Write(value); }
    public void Write(int value) { m_writer.Write(value); }
    public void Write(float value) { m_writer.Write(value); }
    public void Write(string value) { m_writer.Write(value); }
    public void Write(Vector2 value) { Write(value.x); Write(value.y); }
    public void Write(Rect value) { Write(value.x); Write(value.y); Write(value.width); Write(value.height); }
    // A count, then each value through its type handler.
    public void Write(float[] values)
    {
        Write(values.Length);
        var handler = new ES2Internal.ES2_float();
        foreach (float v in values) handler.Write(v, this);
    }
    public void Write(Texture2D value)
    {
        Write(value.name);
        Write(value.m_width);
        Write(value.m_height);
        Write((int)value.format);
        foreach (Color c in value.m_pixels) { Write(c.r); Write(c.g); Write(c.b); Write(c.a); }
    }
}

public class ES2Reader
{
    readonly BinaryReader m_reader;

    public ES2Reader(Stream stream) { m_reader = new BinaryReader(stream, Encoding.UTF8, true); }

    public byte Read_byte() { return m_reader.ReadByte(); }
    public int Read_int() { return m_reader.ReadInt32(); }
    public string Read_string() { return m_reader.ReadString(); }
    internal float Read_float() { return m_reader.ReadSingle(); }

    public T[] ReadArray<T>(ES2Type type)
    {
        var values = new T[Read_int()];
        for (int i = 0; i < values.Length; i++) values[i] = (T)type.Read(this);
        return values;
    }

    public T Read<T>() { return (T)Read(typeof(T)); }

    object Read(Type t)
    {
        if (t == typeof(string)) return Read_string();
        if (t == typeof(float)) return Read_float();
        if (t == typeof(Vector2)) return new Vector2(Read_float(), Read_float());
        if (t == typeof(Rect)) return new Rect(Read_float(), Read_float(), Read_float(), Read_float());
        if (t == typeof(Texture2D))
        {
            string name = Read_string();
            int width = Read_int(), height = Read_int();
            var texture = new Texture2D(width, height, (TextureFormat)Read_int(), false) { name = name };
            var pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(Read_float(), Read_float(), Read_float(), Read_float());
            texture.SetPixels(pixels);
            return texture;
        }
        throw new NotSupportedException("ES2Reader cannot read " + t.Name);
    }
}

namespace ES2Internal
{
    public sealed class ES2_float : ES2Type
    {
        public ES2_float() : base(typeof(float)) { }

        public override void Write(object data, ES2Writer writer) { writer.Write((float)data); }
        public override object Read(ES2Reader reader) { return reader.Read_float(); }
    }
}
