/*
 * Lazily created generic singleton: Instance builds T on first access using a double-checked lock,
 * and when T implements IResetData registers it once in singtonList. Exists reports creation
 * without forcing it. Because static fields belong to each closed generic type, every Singleton<T>
 * has its own instance, lock and singtonList.
 */
using System.Collections.Generic;

public class Singleton<T> where T : new()
{
    private static T instance;
    private static readonly object _lock = new object();

    public static List<IResetData> singtonList = new List<IResetData>();

    protected Singleton()
    {
        System.Diagnostics.Debug.Assert(instance == null);
    }

    public static bool Exists
    {
        get
        {
            return instance != null;
        }
    }

    public static T Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new T();
                    IResetData resetData = (object)instance as IResetData;
                    if (resetData != null)
                    {
                        singtonList.Add(resetData);
                    }
                }
            }
            return instance;
        }
    }
}
