/// <summary>
/// One shared instance of a plain class, made on first use.
/// </summary>
public class GetInstance<T> where T : new()
{
    static T instance;

    public static T Instance()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
