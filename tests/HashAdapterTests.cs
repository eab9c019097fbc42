/*
 * Checks HashAdapter's fingerprints against expected values rebuilt in the test. Fold XOR-folds
 * byte chunks into an array of the chosen size and returns its Base64. Kinds pairs one value of
 * each kind that Add takes with the bytes it must feed. Each test wraps its feeding code in Feed
 * and compares what HashAdapter.Build returns with Fold over the chunks that should have been fed,
 * in order. Collections are expected to feed an int count before their items, and nulls to feed
 * the Null marker bytes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Tallenix.Libraries.CSharp.Hashing.Abstractions;
using Tallenix.Libraries.CSharp.Hashing.Tools;
using Xunit;

namespace Tallenix.Libraries.CSharp.Hashing.Tests;

public class HashAdapterTests
{
    /// <summary>A caller's IHashable whose Build runs the given action.</summary>
    private sealed class Feed(Action<IHashBuilder> build) : IHashable
    {
        public void Build(IHashBuilder builder) => build(builder);
    }

    /// <summary>Large enough that no byte of the tests' inputs folds back, so every byte is checked in place.</summary>
    private const int Wide = 1024;

    /// <summary>
    /// These are the bytes expected wherever a null value, a null item, a null collection or an
    /// empty collection is fed.
    /// </summary>
    private static readonly byte[] Null = Encoding.UTF8.GetBytes("NULL-AA40AC17-9F22-41AC-AC16-43F932CCDB6B");
    private static readonly DateTime Date = new(2026, 12, 13, 8, 30, 0);
    private static readonly DateTimeOffset Offset = new(2026, 12, 13, 8, 30, 0, TimeSpan.FromHours(2));
    private static readonly TimeSpan Span = TimeSpan.FromMinutes(90);
    private static readonly IHashable Nested = new Feed(b => b.Add("in"));

    private static byte[] Utf8(string text) => Encoding.UTF8.GetBytes(text);

    /// <summary>XOR-folds the chunks into <paramref name="size"/> bytes, as BuildRaw describes, and gives their Base64.</summary>
    private static string Fold(int size, params byte[][] chunks)
    {
        var hash = new byte[size];
        var raw = chunks.SelectMany(chunk => chunk).ToArray();
        // Byte i lands at i modulo size, so with size 4 and bytes 1 to 5 the fifth byte folds onto
        // the first, giving 1^5=4 and {4,2,3,4}.
        for (var i = 0; i < raw.Length; ++i)
            hash[i % size] ^= raw[i];
        return Convert.ToBase64String(hash);
    }

    /// <summary>One value of each kind that IHashBuilder.Add takes, with the bytes it must feed.</summary>
    private static readonly (object? Value, byte[] Bytes)[] Kinds =
    [
        (true, BitConverter.GetBytes(true)),
        ((byte)200, [200]),
        ((sbyte)-1, [255]),
        ((short)-2, BitConverter.GetBytes((short)-2)),
        ((ushort)3, BitConverter.GetBytes((ushort)3)),
        (-4, BitConverter.GetBytes(-4)),
        (5u, BitConverter.GetBytes(5u)),
        (-6L, BitConverter.GetBytes(-6L)),
        (7UL, BitConverter.GetBytes(7UL)),
        (1.5f, BitConverter.GetBytes(1.5f)),
        (2.25, BitConverter.GetBytes(2.25)),
        (3.50m, Utf8(3.50m.ToString(CultureInfo.InvariantCulture))),
        ('x', BitConverter.GetBytes('x')),
        ("héllo", Utf8("héllo")),
        (DayOfWeek.Friday, Utf8("Friday")),
        (Date, BitConverter.GetBytes(Date.Ticks)),
        (Offset, [..BitConverter.GetBytes(Offset.Ticks), ..BitConverter.GetBytes(Offset.Offset.Ticks)]),
        (Span, BitConverter.GetBytes(Span.Ticks)),
        (Nested, Utf8("in")),
        (null, Null),
    ];

    /// <summary>
    /// This keeps only the byte chunks, in Kinds order and ending with Null, so they can be passed
    /// straight to Fold.
    /// </summary>
    private static readonly byte[][] KindBytes = Kinds.Select(kind => kind.Bytes).ToArray();

    [Fact]
    public void BuildsTheDefaultSizeFingerprintOfOneObject()
    {
        // The text is longer than 24 bytes, so the fold wraps and the check covers XOR-folding
        // rather than cutting off.
        var text = "a text longer than the twenty-four bytes of the default size";
        var hash = HashAdapter.Build(new Feed(b => b.Add(text)));
        Assert.Equal(Fold(24, Utf8(text)), hash);
        // 24 bytes encode to 32 Base64 characters, and a null object folds to 24 zero bytes, which
        // is 32 'A's.
        Assert.Equal(32, hash.Length);
        Assert.Equal(new string('A', 32), HashAdapter.Build((IHashable?)null));
    }

    [Fact]
    public void BuildsTheFingerprintOfAListWithItsCountAndNullItems()
    {
        var list = new List<IHashable?> { new Feed(b => b.Add("ab")), null, new Feed(b => b.Add((int?)9)) };
        // The list is expected to feed its count 3, then each item's bytes, with Null for the null
        // item.
        Assert.Equal(Fold(24, BitConverter.GetBytes(3), Utf8("ab"), Null, BitConverter.GetBytes(9)), HashAdapter.Build(list));
        // An empty list feeds only the Null marker and no count.
        Assert.Equal(Fold(24, Null), HashAdapter.Build(new List<IHashable?>()));
    }

    [Fact]
    public void BuildsAtTheChosenSizeAndRefusesASizeBelowOne()
    {
        var source = new Feed(b => b.Add("chosen size"));
        var hash = HashAdapter.Build(source, 5);
        Assert.Equal(Fold(5, Utf8("chosen size")), hash);
        Assert.Equal(5, Convert.FromBase64String(hash).Length);
        // Size 0 must throw this exact message.
        var error = Assert.Throws<ArgumentException>(() => HashAdapter.Build(source, 0));
        Assert.Equal("Hash size must be positive.", error.Message);
    }

    [Fact]
    public void FeedsEachSingleKindChainedAndNullAsTheMarker()
    {
        // The calls follow Kinds order so that KindBytes lines up. The nullable int feeds the same
        // bytes as a plain int when it has a value, and Null when it is null.
        var source = new Feed(b => b.Add(true).Add((byte)200).Add((sbyte)-1).Add((short)-2).Add((ushort)3)
            .Add((int?)-4).Add(5u).Add(-6L).Add(7UL).Add(1.5f).Add(2.25).Add(3.50m).Add('x').Add("héllo")
            .Add(DayOfWeek.Friday).Add(Date).Add(Offset).Add(Span).Add(Nested).Add((int?)null));
        Assert.Equal(Fold(Wide, KindBytes), HashAdapter.Build(source, Wide));
    }

    [Fact]
    public void FeedsEachCollectionKindAfterItsCountAndNullOrEmptyAsTheMarker()
    {
        var source = new Feed(b => b.Add(new[] { true }).Add(new byte[] { 200 }).Add(new sbyte[] { -1 })
            .Add(new short[] { -2 }).Add(new ushort[] { 3 }).Add(new[] { -4 }).Add(new[] { 5u }).Add(new[] { -6L })
            .Add(new[] { 7UL }).Add(new[] { 1.5f }).Add(new[] { 2.25 }).Add(new[] { 3.50m }).Add(new[] { 'x' })
            .Add(new string?[] { "héllo" }).Add(new Enum?[] { DayOfWeek.Friday }).Add(new[] { Date })
            .Add(new[] { Offset }).Add(new[] { Span }).Add(new IHashable?[] { Nested })
            .Add(new string?[] { null, "b" }).Add((IEnumerable<int>?)null).Add(Array.Empty<TimeSpan>()));
        var one = BitConverter.GetBytes(1);
        // Each of the 19 non-null kinds is framed as count 1 and then its bytes. The two-item
        // string array then gives count 2, Null and "b", and the null collection and the empty
        // array each give only Null.
        var expected = KindBytes.SkipLast(1).SelectMany(bytes => new[] { one, bytes })
            .Concat([BitConverter.GetBytes(2), Null, Utf8("b"), Null, Null]);
        Assert.Equal(Fold(Wide, expected.ToArray()), HashAdapter.Build(source, Wide));
    }

    [Fact]
    public void FeedsAnUntypedValueAsItsTypedAddOrElseByToString()
    {
        var other = new Uri("https://example.org/a");
        var source = new Feed(b =>
        {
            foreach (var kind in Kinds)
                b.AddObject(kind.Value);
            // Uri has no typed Add, so it is expected to feed the UTF-8 bytes of its ToString.
            b.AddObject(other);
            // Untyped arrays and lists are expected to feed as counted collections, so count 1
            // comes before the item.
            b.AddObject(new[] { -4 });
            b.AddObject(new List<string?> { "héllo" });
        });
        var one = BitConverter.GetBytes(1);
        Assert.Equal(Fold(Wide, [..KindBytes, Utf8(other.ToString()), one, BitConverter.GetBytes(-4), one, Utf8("héllo")]),
            HashAdapter.Build(source, Wide));
    }

    [Fact]
    public void ReadsTheFoldedBytesAndTheirBase64FromInsideBuild()
    {
        byte[]? raw = null;
        string? text = null;
        var source = new Feed(b =>
        {
            b.Add((byte)1).Add((byte)2).Add((byte)3).Add((byte)4).Add((byte)5);
            // BuildRaw, called inside Build, already gives the bytes folded at the adapter's
            // chosen size: 5 bytes into 4 gives {4,2,3,4}.
            raw = b.BuildRaw();
            text = b.Build();
        });
        var hash = HashAdapter.Build(source, 4);
        Assert.Equal(new byte[] { 4, 2, 3, 4 }, raw);
        Assert.Equal(Convert.ToBase64String(raw!), text);
        // The builder's Build returns the same Base64 string that HashAdapter.Build returns.
        Assert.Equal(text, hash);
    }
}
