// Stand-in for the maker's UniformResourceName library (not served by any registry): a URN made from
// its namespace-specific string.
namespace UniformResourceName;

public sealed record Urn(string Nss)
{
    public static Urn FromNss(string nss) => new(nss);
}
