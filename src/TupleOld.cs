/// <summary>
/// Mutable pair of two values whose constructor is internal to the assembly. The static
/// TupleOld.New infers both type arguments from its parameters.
/// </summary>
public class TupleOld<T1, T2>
{
	internal TupleOld(T1 first, T2 second)
	{
		First = first;
		Second = second;
	}

	public T1 First { get; set; }
	public T2 Second { get; set; }
}

// utility class, for syntax sugar
public static class TupleOld
{
	public static TupleOld<T1, T2> New<T1, T2>(T1 first, T2 second)
	{
		return new TupleOld<T1, T2>(first, second);
	}
}
