// The host plays the engine's part: it loads a scene and runs the frame loop (filled in by the start issue).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
