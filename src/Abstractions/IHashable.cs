namespace Tallenix.Libraries.CSharp.Hashing.Abstractions;

/// <summary>
/// An interface describing the building of hash values
/// </summary>
public interface IHashable
{
    /// <summary>
    /// Add hashable data to <paramref name="builder"/>
    /// </summary>
    /// <param name="builder"></param>
    void Build(IHashBuilder builder);
}
