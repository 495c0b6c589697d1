// Stand-in for the maker's plugin core: which store the build is for (a setting; Google Play here).
public static class Core
{
    public static bool amazonStore;

    public static bool IsAmazon()
    {
        return amazonStore;
    }
}
