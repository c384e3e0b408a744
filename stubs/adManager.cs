// Stand-in for the ad service, which is not here: it shows no ad, it counts the ads loaded and
// shown, and shows only a loaded ad.
public class adManager
{
    public static readonly adManager Instance = new adManager();
    public int loadCount, showCount;
    bool loaded;

    public void LoadAd()
    {
        loadCount++;
        loaded = true;
    }

    public void ShowAd()
    {
        if (loaded)
        {
            loaded = false;
            showCount++;
        }
    }
}
