using System.Collections.Generic;

// Keeps values for a rewind; ValueList stays null until a caller creates it.
public class ValueRepository<T>
{
    public T Value;
    public List<T> ValueList;
}
