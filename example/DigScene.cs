// The example's dig course (placeholder until built).
public static class DigScene { public static void Build() { } }
