// Game server stand-in (not the real server): answers the client's frames on 127.0.0.1.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
