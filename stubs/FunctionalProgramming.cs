// Stand-in for the maker's FunctionalProgramming library (not served by any registry): an immutable
// list, an option, and the extensions that chain them on tasks.
using System.Collections;

namespace FunctionalProgramming;

/// <summary>
/// Immutable singly linked list; adding makes a new list and leaves this one as it is.
/// </summary>
public sealed class FList<T> : IEnumerable<T>
{
    private readonly T _head = default!;
    private readonly FList<T>? _tail;

    private FList()
    {
    }

    private FList(T head, FList<T> tail)
    {
        _head = head;
        _tail = tail;
    }

    public static FList<T> Empty { get; } = new();

    public FList<T> AddFirst(T item) => new(item, this);

    public IEnumerator<T> GetEnumerator()
    {
        for (var list = this; list._tail is not null; list = list._tail)
        {
            yield return list._head;
        }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public readonly struct Option<T>
{
    private readonly T _value;
    private readonly bool _isSome;

    private Option(T value)
    {
        _value = value;
        _isSome = true;
    }

    public static Option<T> None => default;

    public static Option<T> Some(T value) => new(value);

    public TResult Match<TResult>(Func<T, TResult> some, Func<TResult> none) => _isSome ? some(_value) : none();
}

public static class FunctionalExtensions
{
    public static FList<T> ToFList<T>(this IEnumerable<T> items) =>
        items.Reverse().Aggregate(FList<T>.Empty, (list, item) => list.AddFirst(item));

    /// <summary>
    /// A null result becomes None.
    /// </summary>
    public static async Task<Option<T>> AsOption<T>(this Task<T> task) =>
        await task is { } value ? Option<T>.Some(value) : Option<T>.None;

    public static async Task<T> IfNone<T>(this Task<Option<T>> task, Func<T> none) =>
        (await task).Match(value => value, none);

    public static async Task Match<T>(this Task<Option<T>> task, Func<T, Task> some, Func<Task> none) =>
        await (await task).Match(some, none);

    public static async Task Match<T>(this Task<Option<T>> task, Action<T> some, Action none) =>
        (await task).Match(
            value =>
            {
                some(value);
                return true;
            },
            () =>
            {
                none();
                return false;
            });

    public static async Task<TResult> Bind<T, TResult>(this Task<T> task, Func<T, Task<TResult>> bind) =>
        await bind(await task);

    public static async Task<TResult> Map<T, TResult>(this Task<T> task, Func<T, TResult> map) =>
        map(await task);

    public static async Task<T> Tap<T>(this Task<T> task, Func<T, Task> action)
    {
        var value = await task;
        await action(value);
        return value;
    }
}
