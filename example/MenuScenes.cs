public static partial class Scenes
{
    static void BuildMainMenu() { }
    static void BuildLevelSelect() { }
    static void BuildStore() { }
}
