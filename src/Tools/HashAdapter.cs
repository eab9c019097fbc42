using System.Collections.Generic;
using Tallenix.Libraries.CSharp.Hashing.Abstractions;
using Tallenix.Libraries.CSharp.Hashing.Implementations;

namespace Tallenix.Libraries.CSharp.Hashing.Tools;

/// <summary>
/// Tools for building hashes from <see cref="IHashable"/> sources
/// </summary>
public static class HashAdapter
{
    /// <summary>
    /// Build a hash using the default hash size from <see cref="HashBuilder"/>
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public static string Build(IHashable? source)
    {
        // A null source adds nothing, so the result is the fingerprint of an empty builder: all
        // zero bytes.
        IHashBuilder generator = new HashBuilder();
        source?.Build(generator);
        return generator.Build();
    }

    /// <summary>
    /// Build a hash of a collection using the default hash size from <see cref="HashBuilder"/>
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public static string Build(IEnumerable<IHashable?> source)
    {
        IHashBuilder generator = new HashBuilder();
        // Unlike a null single source, this collection path adds the null marker for an empty
        // list.
        generator.Add(source);
        return generator.Build();
    }

    /// <summary>
    /// Build a hash using the specified byte size
    /// </summary>
    /// <param name="source"></param>
    /// <param name="hashSize"></param>
    /// <returns></returns>
    public static string Build(IHashable? source, int hashSize)
    {
        // Different sizes fold the same input differently, so fingerprints can only be compared if
        // they were built with the same size.
        IHashBuilder generator = new HashBuilder(hashSize);
        source?.Build(generator);
        return generator.Build();
    }
}
