/*
 * Collects values as byte arrays in an ordered list and, when asked, folds them into a
 * fixed-length digest by XOR-ing each byte of the concatenated stream into position i mod size;
 * Build returns that digest as Base64. Each single-value Add turns its value into bytes and
 * appends one array, or a fixed marker for null. Collection overloads append the element count as
 * an int and then each element through the single-value overloads. IHashable values write their
 * own parts back into this same builder, and AddObject routes an untyped value to the matching
 * overload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Tallenix.Libraries.CSharp.Hashing.Abstractions;
using Microsoft.IdentityModel.Tokens;

// ReSharper disable UseDeconstruction

namespace Tallenix.Libraries.CSharp.Hashing.Implementations;

/// <summary>
/// An implementation of a hash builder
/// </summary>
// ReSharper disable once ClassNeverInstantiated.Global
internal class HashBuilder : IHashBuilder
{
    /// <summary>
    /// Digest length in bytes when the constructor gets no size.
    /// </summary>
    private const int DefaultHashSize = 24;
    /// <summary>
    /// Its UTF-8 bytes stand in for every null value and also for every empty collection, so a null
    /// collection and an empty one contribute the same bytes.
    /// </summary>
    private const string NullHash = "NULL-AA40AC17-9F22-41AC-AC16-43F932CCDB6B";
    /// <summary>
    /// Length of the digest returned by BuildRaw; the constructor guarantees it is positive.
    /// </summary>
    private readonly int _hashSize;
    /// <summary>
    /// One entry per added value, in add order. Order matters because a byte's position in the
    /// flattened stream decides which digest byte it lands in.
    /// </summary>
    private readonly IList<byte[]> _hashFoundation;
    /// <summary>
    /// Typed as the interface because the members are explicit implementations; calls and fluent
    /// returns go through it.
    /// </summary>
    private readonly IHashBuilder self;

    /// <summary>
    /// Create a new hash builder
    /// </summary>
    /// <param name="hashSize">The number of bytes resulting from the <see cref="IHashBuilder.BuildRaw"/> method</param>
    /// <exception cref="ArgumentException"></exception>
    public HashBuilder(int hashSize = DefaultHashSize)
    {
        // Zero would make the modulo in BuildRaw divide by zero, and a negative size would fail
        // the array allocation.
        if (hashSize <= 0)
            throw new ArgumentException("Hash size must be positive.");
        _hashSize = hashSize;
        _hashFoundation = new List<byte[]>();
        self = this;
    }

    #region IHashBuilder

    byte[] IHashBuilder.BuildRaw()
    {
        // Starts all zero, so a builder with nothing added yields _hashSize zero bytes.
        var hash = new byte[_hashSize];
        // Array boundaries are lost here; only the collection overloads' count prefixes keep
        // grouping apart.
        var raw = _hashFoundation.SelectMany(properties => properties).ToArray();
        for(var i = 0; i < raw.Length; ++i)
        {
            // Example with size 4: stream [1,2,3,4,5] puts the fifth byte at index 0, giving
            // [1^5,2,3,4] = [4,2,3,4]. Equal bytes exactly size apart cancel to zero.
            var index = i % _hashSize;
            hash[index] ^= raw[i];
        }

        return hash;
    }

    string IHashBuilder.Build()
    {
        // BuildRaw only reads the list, so Build can be called repeatedly and reflects all adds so
        // far.
        var raw = self.BuildRaw();
        // With the default 24 bytes this gives a 32-character string without padding.
        return Convert.ToBase64String(raw);
    }

    #region Add Single

    IHashBuilder IHashBuilder.Add(bool? property)
    {
        if (property == null) return AddNullHash();
        // BitConverter writes a bool as one byte, 1 or 0.
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(byte? property)
    {
        if (property == null) return AddNullHash();
        var add = new[] { property.Value };
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(sbyte? property)
    {
        if (property == null) return AddNullHash();
        // The cast keeps the bit pattern, so sbyte -1 adds byte 255, the same as adding byte 255.
        byte[] add = new[] { (byte)property.Value };
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(short? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(ushort? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(int? property)
    {
        if (property == null) return AddNullHash();
        // BitConverter uses the machine's byte order (BitConverter.IsLittleEndian); on
        // little-endian, 1 becomes 01 00 00 00.
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(uint? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(long? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(ulong? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(float? property)
    {
        if (property == null) return AddNullHash();
        // The IEEE bits are written, so 0.0f and -0.0f produce different bytes.
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(double? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(decimal? property)
    {
        if (property == null) return AddNullHash();
        // Uses the invariant culture's text form. Scale counts too, so 1.0m and 1.00m give different
        // bytes.
        var raw = property.Value.ToString(CultureInfo.InvariantCulture);
        var add = Encoding.UTF8.GetBytes(raw);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(char? property)
    {
        if (property == null) return AddNullHash();
        // A char is written as its two-byte UTF-16 code unit, not as UTF-8.
        var add = BitConverter.GetBytes(property.Value);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(string? property)
    {
        if (property == null) return AddNullHash();
        // An empty string adds an empty array and so changes nothing, unlike null, which adds the
        // marker.
        var add = Encoding.UTF8.GetBytes(property);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(Enum? property)
    {
        if (property == null) return AddNullHash();
        // Uses the enum's ToString text, so members with the same name in different enum types add
        // the same bytes.
        var add = Encoding.UTF8.GetBytes(property.ToString());
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(DateTime? property)
    {
        if (property == null) return AddNullHash();
        // Only the ticks are written; DateTimeKind is not, so equal ticks with different kinds add
        // the same bytes.
        var add = BitConverter.GetBytes(property.Value.Ticks);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(DateTimeOffset? property)
    {
        if (property == null) return AddNullHash();
        // These are the local clock ticks; the offset ticks are appended (16 bytes total) so the
        // same clock time at different offsets differs.
        var ticks = BitConverter.GetBytes(property.Value.Ticks);
        var offset = BitConverter.GetBytes(property.Value.Offset.Ticks);
        var add = ticks.Concat(offset).ToArray();
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(TimeSpan? property)
    {
        if (property == null) return AddNullHash();
        var add = BitConverter.GetBytes(property.Value.Ticks);
        _hashFoundation.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IHashable? property)
    {
        if (property == null) return AddNullHash();
        // The object's parts join the stream in place with no count or marker around them,
        // matching what adding those parts directly would give.
        property.Build(self);
        return self;
    }

    /// <summary>
    /// Switch arms are tried top to bottom, so a string reaches the string arm before
    /// IEnumerable&lt;char&gt;, and a byte[] is taken by the IEnumerable&lt;byte&gt; arm.
    /// </summary>
    IHashBuilder IHashBuilder.AddObject(object? property)
    {
        // The most specific type wins here, so an IHashable that is also one of the types above is
        // hashed as that type. A collection of one of those element types is added as its typed
        // collection. Any other type falls back to ToString().
        return property switch
        {
            null => AddNullHash(),
            bool p => self.Add(p),
            byte p => self.Add(p),
            sbyte p => self.Add(p),
            short p => self.Add(p),
            ushort p => self.Add(p),
            int p => self.Add(p),
            uint p => self.Add(p),
            long p => self.Add(p),
            ulong p => self.Add(p),
            float p => self.Add(p),
            double p => self.Add(p),
            decimal p => self.Add(p),
            char p => self.Add(p),
            string p => self.Add(p),
            Enum p => self.Add(p),
            DateTime p => self.Add(p),
            DateTimeOffset p => self.Add(p),
            TimeSpan p => self.Add(p),
            IHashable p => self.Add(p),
            IEnumerable<bool> p => self.Add(p),
            IEnumerable<byte> p => self.Add(p),
            IEnumerable<sbyte> p => self.Add(p),
            IEnumerable<short> p => self.Add(p),
            IEnumerable<ushort> p => self.Add(p),
            IEnumerable<int> p => self.Add(p),
            IEnumerable<uint> p => self.Add(p),
            IEnumerable<long> p => self.Add(p),
            IEnumerable<ulong> p => self.Add(p),
            IEnumerable<float> p => self.Add(p),
            IEnumerable<double> p => self.Add(p),
            IEnumerable<decimal> p => self.Add(p),
            IEnumerable<char> p => self.Add(p),
            IEnumerable<string?> p => self.Add(p),
            IEnumerable<Enum?> p => self.Add(p),
            IEnumerable<DateTime> p => self.Add(p),
            IEnumerable<DateTimeOffset> p => self.Add(p),
            IEnumerable<TimeSpan> p => self.Add(p),
            IEnumerable<IHashable?> p => self.Add(p),
            _ => self.Add(property.ToString())
        };
    }

    #endregion

    #region Add Enumerable

    IHashBuilder IHashBuilder.Add(IEnumerable<bool>? properties)
    {
        // IsNullOrEmpty is the IdentityModel extension; together with Count and foreach the
        // sequence is enumerated up to three times, so it must yield the same items on each pass.
        if (properties.IsNullOrEmpty()) return AddNullHash();
        // The int count prefix keeps groupings apart; {true,false} adds 02 00 00 00, then 01, then
        // 00 on little-endian.
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<byte>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        // Each element then adds a single byte after the four count bytes.
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<sbyte>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<short>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<ushort>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<int>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<uint>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<long>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<ulong>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<float>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<double>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<decimal>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<char>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<string?>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        // Null elements each add the null marker, so a null entry keeps its place in the sequence.
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<Enum?>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<DateTime>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<DateTimeOffset>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<TimeSpan>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    IHashBuilder IHashBuilder.Add(IEnumerable<IHashable?>? properties)
    {
        if (properties.IsNullOrEmpty()) return AddNullHash();
        // Null elements add the marker; others write their parts into this builder after the
        // count.
        self.Add(properties.Count());
        foreach (var add in properties)
            self.Add(add);
        return self;
    }

    #endregion

    #endregion

    /// <summary>
    /// Every null path comes here; the marker bytes are identical on every call.
    /// </summary>
    private IHashBuilder AddNullHash()
    {
        var add = Encoding.UTF8.GetBytes(NullHash);
        _hashFoundation.Add(add);
        return self;
    }
}
