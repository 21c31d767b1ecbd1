public static partial class Scenes
{
    static void BuildLoading() { }
    static void BuildModeSelection() { }
    static void BuildBusSelection() { }
    static void BuildBusLevel() { }
}
