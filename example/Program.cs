/*
 * Builds two Customer records, one holding another as its referrer, and prints the Base64
 * fingerprint HashAdapter makes for one record, for a list of two records, and for one record at
 * an 8-byte size.
 */
using System;
using System.Collections.Generic;
using Tallenix.Libraries.CSharp.Hashing.Abstractions;
using Tallenix.Libraries.CSharp.Hashing.Tools;

var customer = new Customer("Ada", 36, new DateTime(2026, 12, 13), new List<string?> { "books", "tea" },
    new Customer("Bob", 41, new DateTime(2025, 1, 2), new List<string?>(), null));
var other = new Customer("Cy", 29, new DateTime(2024, 6, 30), new List<string?> { "maps" }, null);

Console.WriteLine($"One object:       {HashAdapter.Build(customer)}");
Console.WriteLine($"A list:           {HashAdapter.Build(new List<IHashable?> { customer, other })}");
Console.WriteLine($"At 8 bytes:       {HashAdapter.Build(customer, 8)}");

/// <summary>
/// A caller's class: it feeds its fields into the builder in a fixed order.
/// </summary>
internal record Customer(string Name, int Age, DateTime Joined, List<string?> Tags, Customer? Referrer) : IHashable
{
    /// <summary>
    /// The referrer is fed as a nested IHashable, so Bob's fields are fed in the middle of Ada's,
    /// and Bob's null referrer is fed as a null.
    /// </summary>
    public void Build(IHashBuilder builder) =>
        builder.Add(Name).Add(Age).Add(Joined).Add(Tags).Add(Referrer);
}
