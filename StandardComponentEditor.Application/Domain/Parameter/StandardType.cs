/*
 * Concrete parameter type with a minimum, maximum, initial value and a bit size. SizeOf returns
 * the bit size as stored.
 */
namespace StandardComponentEditor.Application.Domain.Parameter;

internal sealed class StandardType : BaseParameterType
{
   private readonly uint _bitSize;
   public object Min { get; }
   public object Max { get; }
   public object InitialValue { get; }

   /// <summary>
   /// Note the argument order: max comes before min.
   /// </summary>
   public StandardType(TypeName name, Type type, object max, object min, object initialValue, uint bitSize)
      : base(type, name)
   {
      Max = max;
      Min = min;
      InitialValue = initialValue;
      _bitSize = bitSize;
   }

   public override uint SizeOf()
   {
      return _bitSize;
   }

   /// <summary>
   /// Equality covers name, limits, initial value and bit size, but not the Type passed to the
   /// base.
   /// </summary>
   protected override IEnumerable<object> GetEqualityAttributes()
   {
      yield return Name;
      yield return Min;
      yield return Max;
      yield return InitialValue;
      yield return _bitSize;
   }

   public override string ToString()
   {
      return $"{nameof(StandardType)} [{nameof(Name)}={Name}, {nameof(Min)}={Min}, {nameof(Max)}={Max}, {nameof(InitialValue)}={InitialValue}, {nameof(_bitSize)}={_bitSize}]";
   }
}
