// Stands in for the ad service: no ad is ever loaded.
public class ADManager
{
    public bool AdIsReady()
    {
        return false;
    }
}
