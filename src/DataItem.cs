public class DataItem
{

}

/// <summary>
/// Item is a public field and is left at default(T) by the parameterless constructor.
/// </summary>
public class DataItem<T>:DataItem
{
	public T Item;

	public DataItem(){}

	public DataItem(T t)
	{
		Item = t;
	}
}

public class DataItem<T,T1>:DataItem<T>
{
	public T1 Item1;

	public DataItem(){}

	public DataItem(T t):base(t){}

	public DataItem(T t,T1 t1):base(t)
	{
		Item1 = t1;
	}
}

public class DataItem<T,T1,T2>:DataItem<T,T1>
{
	public T2 Item2;

	public DataItem(){}

	public DataItem(T t):base(t){}

	public DataItem(T t,T1 t1):base(t,t1){}

	public DataItem(T t,T1 t1,T2 t2):base(t,t1)
	{
		Item2 = t2;
	}
}

public class DataItem<T,T1,T2,T3> : DataItem<T,T1,T2>
{
	public T3 Item3;
	
	public DataItem(){}
	
	public DataItem(T t):base(t){}

	/// <summary>
	/// Unlike the other overloads, this one skips the parent's two-argument constructor and sets
	/// Item1 itself; the result is the same.
	/// </summary>
	public DataItem(T t,T1 t1):base(t)
	{
		Item1 = t1;
	}
	
	public DataItem(T t,T1 t1,T2 t2):base(t,t1,t2){}

	public DataItem(T t,T1 t1,T2 t2,T3 t3):base(t,t1,t2)
	{
		Item3 = t3;
	}
}

public class DataItem<T,T1,T2,T3,T4>:DataItem<T,T1,T2,T3>
{
	public T4 Item4;
	
	public DataItem(){}
	
	public DataItem(T t):base(t){}

	/// <summary>
	/// Sets Item1 directly after the one-argument base constructor; Item2 and above keep their
	/// defaults.
	/// </summary>
	public DataItem(T t,T1 t1):base(t)
	{
		Item1 = t1;
	}
	
	public DataItem(T t,T1 t1,T2 t2):base(t,t1,t2){}

	public DataItem(T t,T1 t1,T2 t2,T3 t3):base(t,t1,t2,t3){}

	public DataItem(T t,T1 t1,T2 t2,T3 t3,T4 t4):base(t,t1,t2,t3)
	{
		Item4 = t4;
	}
}
