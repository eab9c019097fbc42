using System;
using System.Collections.Generic;

namespace Tallenix.Libraries.CSharp.Hashing.Abstractions;

/// <summary>
/// A means of generating hashes from fed-in properties of various types
/// </summary>
public interface IHashBuilder
{
    /// <summary>
    /// Returns a hash of all properties added to this hash builder, as a raw byte array.
    /// </summary>
    /// <returns></returns>
    byte[] BuildRaw();

    /// <summary>
    /// Returns a hash of all properties added to this hash builder, as a string
    /// </summary>
    /// <returns></returns>
    string Build();

    #region Add Single

    /// <summary>
    /// Add a nullable bool
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(bool? property);

    /// <summary>
    /// Add a nullable byte
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(byte? property);

    /// <summary>
    /// Add a nullable sbyte
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(sbyte? property);

    /// <summary>
    /// Add a nullable int16
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(short? property);

    /// <summary>
    /// Add a nullable uint16
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(ushort? property);

    /// <summary>
    /// Add a nullable int32
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(int? property);

    /// <summary>
    /// Add a nullable uint32
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(uint? property);

    /// <summary>
    /// Add a nullable int64
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(long? property);

    /// <summary>
    /// Add a nullable uint64
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(ulong? property);

    /// <summary>
    /// Add a nullable float
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(float? property);

    /// <summary>
    /// Add a nullable double
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(double? property);

    /// <summary>
    /// Add a nullable decimal
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(decimal? property);

    /// <summary>
    /// Add a nullable char
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(char? property);

    /// <summary>
    /// Add a string
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(string? property);

    /// <summary>
    /// Add an enum
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(Enum? property);

    /// <summary>
    /// Add a nullable DateTime
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(DateTime? property);

    /// <summary>
    /// Add a nullable DateTimeOffset
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(DateTimeOffset? property);

    /// <summary>
    /// Add a nullable TimeSpan
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(TimeSpan? property);

    /// <summary>
    /// Add an <see cref="IHashable"/> source object
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    IHashBuilder Add(IHashable? property);

    /// <summary>
    /// Attempt to add an object, using known hash builder functionality
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder AddObject(object? properties);

    #endregion

    #region Add Enumerable

    /// <summary>
    /// Add a nullable bool collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<bool>? properties);

    /// <summary>
    /// Add a nullable byte collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<byte>? properties);

    /// <summary>
    /// Add a nullable SByte collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<sbyte>? properties);

    /// <summary>
    /// Add a nullable Int16 collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<short>? properties);

    /// <summary>
    /// Add a nullable UInt16 collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<ushort>? properties);

    /// <summary>
    /// Add a nullable Int32 collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<int>? properties);

    /// <summary>
    /// Add a nullable UInt32 collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<uint>? properties);

    /// <summary>
    /// Add a nullable Int64 collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<long>? properties);

    /// <summary>
    /// Add a nullable UInt64 collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<ulong>? properties);

    /// <summary>
    /// Add a nullable Single collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<float>? properties);

    /// <summary>
    /// Add a nullable Double collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<double>? properties);

    /// <summary>
    /// Add a nullable Decimal collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<decimal>? properties);

    /// <summary>
    /// Add a nullable Char collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<char>? properties);

    /// <summary>
    /// Add a String collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<string?>? properties);

    /// <summary>
    /// Add an Enum collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<Enum?>? properties);

    /// <summary>
    /// Add a DateTime collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<DateTime>? properties);

    /// <summary>
    /// Add a DateTimeOffset collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<DateTimeOffset>? properties);

    /// <summary>
    /// Add a TimeSpan collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<TimeSpan>? properties);

    /// <summary>
    /// Add an <see cref="IHashable"/> collection
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    IHashBuilder Add(IEnumerable<IHashable?>? properties);

    #endregion

}
