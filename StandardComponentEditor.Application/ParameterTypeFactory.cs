/*
 * Maps parameter type names to StandardType descriptors held in one static, case-insensitive
 * dictionary. The static constructor fills it with fifteen entries before the class is first used,
 * and GetType afterwards only reads from it. Each descriptor carries a CLR type, its max and min,
 * an initial value and a width.
 */
using StandardComponentEditor.Application.Domain;
using StandardComponentEditor.Application.Domain.Parameter;
using StandardComponentEditor.Application.Properties;
using System;
using System.Collections.Generic;

namespace StandardComponentEditor.Application;

internal static class ParameterTypeFactory
{
    private const int StringLength = 80;

    /// <summary>
    /// OrdinalIgnoreCase makes "dint", "Dint" and "DINT" resolve to the same entry.
    /// </summary>
    private static readonly Dictionary<string, Domain.Parameter.StandardType> ParameterTypeMapping = new(StringComparer.OrdinalIgnoreCase);

    static ParameterTypeFactory()
    {
        // Arguments run name, CLR type, max, min, initial value (the type's default, so 0), then a
        // count that matches the CLR type's bit width, e.g. 16 for ushort.
        AddType(new Domain.Parameter.StandardType(new TypeName("BYTE"), typeof(byte), byte.MaxValue, byte.MinValue,
            default(byte),
            8u));
        AddType(new Domain.Parameter.StandardType(new TypeName("WORD"), typeof(ushort), ushort.MaxValue, ushort.MinValue, default(ushort),
            16u));
        AddType(new Domain.Parameter.StandardType(new TypeName("DWORD"), typeof(uint), uint.MaxValue, uint.MinValue, default(uint),
            32u));
        AddType(new Domain.Parameter.StandardType(new TypeName("LWORD"), typeof(ulong), ulong.MaxValue, ulong.MinValue, default(ulong),64u));
        AddType(new Domain.Parameter.StandardType(new TypeName("INT"), typeof(short), short.MaxValue, short.MinValue, default(short),
            16u));
        AddType(new Domain.Parameter.StandardType(new TypeName("SINT"), typeof(sbyte), sbyte.MaxValue, sbyte.MinValue, default(sbyte),
            8u));
        // UINT repeats WORD's CLR type and range, but it is keyed by its own name, so both names
        // resolve.
        AddType(new Domain.Parameter.StandardType(new TypeName("UINT"), typeof(ushort), ushort.MaxValue, ushort.MinValue, default(ushort),
            16u));
        AddType(new Domain.Parameter.StandardType(new TypeName("DINT"), typeof(int), int.MaxValue, int.MinValue, default(int),32u));
        AddType(new Domain.Parameter.StandardType(new TypeName("UDINT"), typeof(uint), uint.MaxValue, uint.MinValue, default(uint), 32u));
        AddType(new Domain.Parameter.StandardType(new TypeName("LINT"), typeof(long), long.MaxValue, long.MinValue, default(long),
            64u));
        AddType(new Domain.Parameter.StandardType(new TypeName("ULINT"), typeof(ulong), ulong.MaxValue, ulong.MinValue, default(ulong),
            64u));
        AddType(new Domain.Parameter.StandardType(new TypeName("USINT"), typeof(byte), byte.MaxValue, byte.MinValue, default(byte),
            8u));
        // BOOL takes true and false as max and min, and 8 rather than 1 as its width.
        AddType(
            new Domain.Parameter.StandardType(new TypeName("BOOL"), typeof(bool), true, false, default(bool), 8u));
        // float.MinValue is the most negative finite float, not the smallest positive one, so the
        // range is symmetric around zero.
        AddType(new Domain.Parameter.StandardType(new TypeName("REAL"), typeof(float), float.MaxValue, float.MinValue, default(float),
            32u));
        AddType(new Domain.Parameter.StandardType(new TypeName("LREAL"), typeof(double), double.MaxValue, double.MinValue, default(double),
            64u));
    }

    private static void AddType(Domain.Parameter.StandardType type)
    {
        // The indexer overwrites, so registering a name again, in any letter case, replaces the
        // earlier entry instead of throwing as Add would.
        ParameterTypeMapping[type.Name.Value] = type;
    }

    /// <summary>
    /// An unknown name throws KeyNotFoundException with the InvalidParameterType resource formatted
    /// with the key. A null key makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public static Domain.Parameter.StandardType GetType(string key)
    {
        return ParameterTypeMapping.TryGetValue(key, out var parameter)
            ? parameter
            : throw new KeyNotFoundException(string.Format(Resources.InvalidParameterType, key));
    }
}
