// The example's drive course (placeholder until built).
public static class DriveScene { public static void Build() { } }
