/// <summary>
/// Tip texts by id, from Data/GameTIshi, in the device language.
/// </summary>
public class GameTIshi
{
    public static string getInfo(int id)
    {
        return otherInfo.getInfo("Data/GameTIshi", id);
    }
}
