/*
 * Base class for states; each hook does nothing unless it is overridden.
 */
using UnityEngine;

public class State<T>
{
    public virtual void Enter(T entity)
    {
    }

    public virtual void Excute(T entity)
    {
    }

    public virtual void Exit(T entity)
    {
    }
}
