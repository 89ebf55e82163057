// Placeholder; the engine stand-in issue writes the Player.
public static class Program { public static int Main(string[] args) { return 0; } }
