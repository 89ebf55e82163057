// Placeholder; the KLP issue writes the stand-in server.
public static class Program { public static int Main(string[] args) { return 0; } }
